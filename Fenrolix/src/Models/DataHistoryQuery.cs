/*
 * Table row that holds a data string linked to a history entry through HistoryQId.
 */
using SQLite;

namespace Fenrolix.Models
{
    [Table("DataHistoryQuery")]
    public class DataHistoryQuery
    {
        [PrimaryKey, AutoIncrement]
        [Column("id")]
        public int Id { get; set; }

        [Column("data")]
        public string DataStr { get; set; }

        /// <summary>
        /// Has no Column attribute, so the column takes the property's own name.
        /// </summary>
        public int HistoryQId { get; set; }
    }
}
