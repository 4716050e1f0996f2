/*
 * Stores ScriptBaseModel records in the scripts table, adding no members.
 */
using Newtonsoft.Json;
using SQLite;

namespace Fenrolix.Models.SitesModels
{
    [Table("scripts")]
    public class Script : ScriptBaseModel
    {
    }
}
