/*
 * A row of historyQuery that stores one saved query: its name and title, its last update time in
 * UTC, the query data as text, an integer query type, a persistent flag and the travelers as JSON.
 */
using SQLite;
using System;

namespace Fenrolix.Models
{
    [Table("historyQuery")]
    public class HistoryQuery
    {
        [AutoIncrement, PrimaryKey]
        [Column("id")]
        public int Id { get; set; }

        /// <summary>
        /// Name, title and update time each have a non-unique index, so several rows may share any
        /// of these values.
        /// </summary>
        [Indexed(Name = "idx_name", Unique=false)]
        [Column("name")]
        public string Name { get; set; }

        [Indexed(Name = "idx_titleHistory", Unique=false)]
        [Column("titleHistory")]
        public string TitleHistory { get; set; }

        [Indexed(Name = "idx_date_update_utc", Unique=false)]
        [Column("date_update_utc")]
        public DateTime DateUpdateUtc { get; set; }

        [Column("data_query")]
        public string DataQuery { get; set; }

        [Column("type_query")]
        public int TypeQuery { get; set; }

        [Column("persistent_flag")]
        public bool PersistentFlag { get; set;  }

        [Column("travelers_json")]
        public string TravelersJson { get; set;  }

        /// <summary>
        /// Not stored in the table, and starts as true on every instance, whether it was created in
        /// code or loaded from the database.
        /// </summary>
        [Ignore]
        public bool IsHitory { get; set; } = true;

        /// <summary>
        /// Returns Name, or null if it is unset.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
