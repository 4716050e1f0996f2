using Fenrolix.Helpers;
using Fenrolix.Models.Response;
using Fenrolix.Services.DataStore;
using SQLite;

namespace Fenrolix.Models.Search
{
    /// <summary>
    /// Выбранные сайти для поиска
    /// </summary>
    [Table("search_site")]
    public class SearchSite
    {
        /// <summary>
        /// Уникальный идентификатор
        /// </summary>
        [AutoIncrement, Column("id"), PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Имя сайта
        /// </summary>
        [Column("title")]
        public string Title { get; set; }

        /// <summary>
        /// Id поиска
        /// </summary>
        [Indexed(Name = "idx_search_site_id", Order = 1, Unique = true), Column("id_search")]
        public int IdSearch { get; set; }

        /// <summary>
        /// Id сайта(id из базы данных, не из API)
        /// </summary>
        [Column("id_site"), Indexed(Name = "idx_search_site_id", Order = 2, Unique = true)]
        public int IdSettingsSite { get; set; }

        /// <summary>
        /// Данные пост запроса на поиск
        /// </summary>
        [Column("search_request_data")]
        public string SearchRequestData { get; set; }

        /// <summary>
        /// Иконка сайта
        /// </summary>
        [Column("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Looked up through RecentSitesStore on every read and not stored, so each access runs a
        /// fresh query by IdSearch.
        /// </summary>
        [Ignore]
        public Search Search => RecentSitesStore.Search(IdSearch);

        /// <summary>
        /// Запрашиваеться ли этот поиск в данный момент
        /// </summary>
        [Ignore]
        public bool IsVisited { get; set; }
    }
}
