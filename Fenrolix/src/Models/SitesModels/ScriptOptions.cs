/*
 * Stores ScriptBaseModel records in the script_options table, adding no members.
 */
using Newtonsoft.Json;
using SQLite;

namespace Fenrolix.Models.SitesModels
{
    [Table("script_options")]
    public class ScriptOptions : ScriptBaseModel
    {
    }
}
