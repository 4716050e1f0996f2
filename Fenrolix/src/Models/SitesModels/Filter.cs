/*
 * Maps a named filter with its cond, oper and type strings to the SQLite filter table and to JSON.
 */
using Newtonsoft.Json;
using Fenrolix.Extensions;
using SQLite;

namespace Fenrolix.Models.SitesModels
{
    [Table("filter")]
    public class Filter
    {
        [JsonIgnore, PrimaryKey, Column("id"), AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The unique index makes inserting a second filter with the same name fail in SQLite.
        /// </summary>
        [Indexed(Name = "idx_filter_name", Unique = true)]
        [Column("name")]
        [JsonProperty("name")]
        public string Name { get; set; }

        [Column("cond")]
        [JsonProperty("cond")]
        public string Condition { get; set; }

        [JsonProperty("oper")]
        [Column("oper")]
        public string Operand { get; set; }

        [JsonProperty("type")]
        [Column("type")]
        public string Type { get; set; }
    }
}
