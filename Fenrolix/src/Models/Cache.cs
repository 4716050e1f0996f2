/*
 * A row of the cache table that holds one stored response, found by AccessHash, with Updated
 * recording when it was written.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace Fenrolix.Models
{
    [Table("cache")]
    public class Cache
    {
        [PrimaryKey, AutoIncrement]
        [Column("id")]
        public int Id { get; set; }

        /// <summary>
        /// Unique index, so each hash can have only one row, and inserting a second row with the
        /// same hash fails.
        /// </summary>
        [Column("access_hash")]
        [Indexed(Name = "idx_access_hash", Unique=true)]
        public int AccessHash { get; set; }

        [Column("response")]
        public string Response { get; set; }

        [Column("updated")]
        public DateTime Updated { get; set;  }
    }
}
