using System;
using SQLite;
using Fenrolix.Helpers;
using Fenrolix.Services.DataStore;
using Fenrolix.Models.Response;

namespace Fenrolix.Models.Search
{
    /// <summary>
    /// Поиск
    /// </summary>
    [Table("search")]
    public class Search
    {
        /// <summary>
        /// Name of the unique index on FormHash; a second row with the same hash fails the insert,
        /// so one stored search exists per form hash.
        /// </summary>
        private const string IdFormHashKey = "FormHash";

        [Column("id")]
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// No Column attribute here, so the column takes the property name while the index is named
        /// by the constant above.
        /// </summary>
        [Indexed(Name = IdFormHashKey, Unique = true)]
        public int FormHash { get; set; }

        [Column("form_mode")]
        public int FormMode { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("info")]
        public string Info { get; set; }

        [Column("state")]
        public string State { get; set; }

        /// <summary>
        /// Serialized request payload; FlightSearchRequestData.IsValid deserializes this text back
        /// into a flight request.
        /// </summary>
        [Column("search_request_data")]
        public string SearchRequestData { get; set; }

        /// <summary>
        /// Время последнего поиска
        /// </summary>
        [Column("start")]
        public DateTime Start { get; set; }

        /// <summary>
        /// Время последнего обновления или создания
        /// </summary>
        [Column("updated")]
        public DateTime Updated { get; set; }

        /// <summary>
        /// Пометка поиска для долгосрочного хранения(чтобы не удалили при синхронизации)
        /// </summary>
        [Column("is_persistent")]
        public bool IsPersistent { get; set; }
    }
}
