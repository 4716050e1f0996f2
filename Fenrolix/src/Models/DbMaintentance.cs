/*
 * A table row that stores only a maintenance status flag.
 */
using SQLite;

namespace Fenrolix.Models
{
    [Table("db_maintenance")]
    public class DbMaintentance
    {
        [Column("status")]
        public bool Status { get; set; }
    }
}
