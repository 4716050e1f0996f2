/*
 * A row of favorite_sites that stores a data string for one plugin id, together with the time it
 * was last updated.
 */
using SQLite;
using System;

namespace Fenrolix.Models
{
    [Table("favorite_sites")]
    public class FavoriteSites
    {
        [PrimaryKey, AutoIncrement]
        [Column("id")]
        public int Id { get; set; }

        /// <summary>
        /// Not indexed or unique, so several rows may refer to the same plugin.
        /// </summary>
        [Column("id_plugin")]
        public int IdPlugin { get; set; }

        [Column("data")]
        public string Data { get; set; }

        [Column("update_date")]
        public DateTime UpdateDate { get; set; }
    }
}
