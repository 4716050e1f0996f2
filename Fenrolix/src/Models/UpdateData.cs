/*
 * Carries a plugin id with its settings and site versions, read from JSON.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models
{
    public class UpdateData
	{
		[JsonProperty("id_plugin")]
		public int IdPlugin { get; set; }

		[JsonProperty("settings_version")]
		public int SettingsVersion { get; set; }

		[JsonProperty("site_version")]
		public int SiteVersion { get; set; }
	}
}
