// Stand-in for the app's backend (and the geocoding service): the calls answered from the site and
// settings data (Data/sites.json, Data/settings.json, Data/site-queries.json): sites settings, form
// settings, search, test queries and the critical update check.
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenrolix.Server
{
    public sealed partial class ReplacementServer
    {
        /// <summary>
        /// One row per site and type it serves: flight types for flights, package types for
        /// packages, type 0 for the others. Id is a stable number for the row.
        /// </summary>
        private class SiteRow
        {
            public JObject Site;
            public int Type;
            public int Id;
            public int Plugin;
            public string Name => (string)Site["site_name"];
        }

        private JObject SitesSettings(JToken body)
        {
            var sitesData = Load("sites.json");
            var plugin = FindPlugin(sitesData, (int)body["id_plugin"]);
            if (plugin == null)
            {
                return null;
            }
            var version = (int)plugin["plugin_data_version"];
            if ((int?)body["plugin_data_version"] == version)
            {
                return Envelope(true, null, NextUpdateTime(), null);
            }

            var scripts = new JArray();
            var options = new JArray();
            var filters = new JArray();
            foreach (var row in Rows(plugin))
            {
                foreach (var script in row.Site["scripts"] ?? new JArray())
                {
                    scripts.Add(Stamp(row, (JObject)script));
                }
                foreach (var option in row.Site["options"] ?? new JArray())
                {
                    options.Add(Stamp(row, (JObject)option));
                }
                if (row.Site["filters"] != null)
                {
                    filters.Add(Stamp(row, new JObject { ["src"] = row.Site["filters"] }));
                }
            }
            var filterNames = plugin["filter_plugin"].Values<string>().ToList();
            var data = new JObject
            {
                ["settings"] = SiteSettingsList(plugin),
                ["options"] = options,
                ["scripts"] = scripts,
                ["plugin_data_version"] = version,
                ["filters"] = filters,
                ["filter_refs"] = new JArray(sitesData["filter_refs"].Where(f => filterNames.Contains((string)f["name"]))),
                ["filter_plugin"] = new JArray(filterNames)
            };
            return Envelope(true, null, NextUpdateTime(), data);
        }

        /// <summary>
        /// The plugin's entry of settings.json without its id, after the plugin's sites.
        /// </summary>
        private JObject Settings(int pluginId)
        {
            var settings = FindPlugin(Load("settings.json"), pluginId);
            var plugin = FindPlugin(Load("sites.json"), pluginId);
            if (settings == null || plugin == null)
            {
                return null;
            }

            var data = new JObject { ["sites"] = SiteSettingsList(plugin) };
            foreach (var property in settings.Properties().Where(p => p.Name != "id_plugin"))
            {
                data.Add(property.Name, property.Value);
            }
            return Envelope(true, null, NextUpdateTime(), data);
        }

        /// <summary>
        /// The sites serving the request's type (and named in ids_site, when it names any), each
        /// with its URL filled from the request; FENROLIX_SERVER_SEARCH_DELAY seconds later when set.
        /// </summary>
        private JObject Search(int pluginId, JToken body)
        {
            var delay = Environment.GetEnvironmentVariable("FENROLIX_SERVER_SEARCH_DELAY");
            if (!string.IsNullOrEmpty(delay))
            {
                Thread.Sleep(TimeSpan.FromSeconds(double.Parse(delay, System.Globalization.CultureInfo.InvariantCulture)));
            }
            var settings = FindPlugin(Load("settings.json"), pluginId);
            var plugin = FindPlugin(Load("sites.json"), pluginId);
            if (settings == null || plugin == null)
            {
                return null;
            }
            if (((int?)body["settings_version"] ?? 0) < (int)settings["settings_version"])
            {
                return Envelope(false, Error(1001, "Settings are outdated"), null, null);
            }

            var type = pluginId == 1 ? (int?)body["id_flight_type"] ?? 0 : pluginId == 5 ? (int?)body["id_package_type"] ?? 0 : 0;
            var names = body["ids_site"] is JArray idsSite ? idsSite.Values<string>().ToList() : new List<string>();
            var sites = new JArray();
            foreach (var row in Rows(plugin).Where(r => r.Type == type && (names.Count == 0 || names.Contains(r.Name))))
            {
                var country = CountryOption(row.Site, (string)body["iso_country"]);
                var script = string.Join("\n", (row.Site["scripts"] ?? new JArray()).OrderBy(s => (int)s["order"]).Select(s => (string)s["src"]));
                sites.Add(new JObject
                {
                    ["id"] = row.Id,
                    ["title"] = row.Site["title"],
                    ["url"] = Fill((string)country["url"], body),
                    ["is_debug"] = (bool?)row.Site["is_debug"] ?? false,
                    ["script"] = script,
                    ["default_url"] = country["default_url"],
                    ["icon"] = row.Site["icon"],
                    ["site_type_id"] = row.Type,
                    ["site_name"] = row.Name
                });
            }
            return Envelope(true, null, null, new JObject { ["sites"] = sites });
        }

        /// <summary>
        /// Each query's request is kept as an object in the data file and sent as a string; the
        /// type is the request's flight or package type. id_plugin goes before json, as the client
        /// reads the type from json only once the plugin is set.
        /// </summary>
        private JObject SiteQueries()
        {
            var queries = new JArray();
            foreach (var query in Load("site-queries.json"))
            {
                var plugin = (int)query["id_plugin"];
                var request = query["json"];
                queries.Add(new JObject
                {
                    ["id_test_query"] = query["id_test_query"],
                    ["name"] = query["name"],
                    ["first_param"] = query["first_param"],
                    ["second_param"] = query["second_param"],
                    ["notes"] = query["notes"],
                    ["id_plugin"] = plugin,
                    ["id_type"] = plugin == 1 ? request["id_flight_type"] : plugin == 5 ? request["id_package_type"] : 0,
                    ["json"] = request.ToString(Formatting.None),
                    ["site_names"] = query["site_names"]
                });
            }
            return Envelope(true, null, null, queries);
        }

        private JObject CriticalUpdate(JToken body)
        {
            var settingsData = Load("settings.json");
            var sitesData = Load("sites.json");
            var needSettings = false;
            var needSites = false;
            foreach (var item in body["update_data"] ?? new JArray())
            {
                var settings = FindPlugin(settingsData, (int)item["id_plugin"]);
                var plugin = FindPlugin(sitesData, (int)item["id_plugin"]);
                needSettings |= settings != null && ((int?)item["settings_version"] ?? 0) < (int)settings["settings_version"];
                needSites |= plugin != null && ((int?)item["site_version"] ?? 0) < (int)plugin["plugin_data_version"];
            }
            return Envelope(true, null, null, new JObject { ["need_update_settings"] = needSettings, ["need_update_site"] = needSites });
        }

        /// <summary>
        /// The entry with this id_plugin in a data file's list (sites.json keeps it under "plugins").
        /// </summary>
        private static JObject FindPlugin(JToken data, int pluginId)
        {
            var list = data is JObject ? data["plugins"] : data;
            return (JObject)list.FirstOrDefault(p => (int)p["id_plugin"] == pluginId);
        }

        private static IEnumerable<SiteRow> Rows(JObject plugin)
        {
            var pluginId = (int)plugin["id_plugin"];
            var sites = plugin["sites"].Cast<JObject>().ToList();
            for (var i = 0; i < sites.Count; i++)
            {
                foreach (var type in sites[i]["types"]?.Values<int>() ?? new[] { 0 })
                {
                    yield return new SiteRow { Site = sites[i], Type = type, Plugin = pluginId, Id = pluginId * 1000 + (i + 1) * 10 + type };
                }
            }
        }

        private static JArray SiteSettingsList(JObject plugin)
        {
            return new JArray(Rows(plugin).Select(row => Stamp(row, new JObject
            {
                ["icon"] = row.Site["icon"],
                ["title"] = row.Site["title"],
                ["is_debug"] = (bool?)row.Site["is_debug"] ?? false,
                ["country_options"] = row.Site["country_options"]
            })));
        }

        /// <summary>
        /// The row's plugin, site name and type, then the item's own keys.
        /// </summary>
        private static JObject Stamp(SiteRow row, JObject item)
        {
            var stamped = new JObject { ["id_plugin"] = row.Plugin, ["site_name"] = row.Name, ["id_type"] = row.Type };
            foreach (var property in item.Properties())
            {
                stamped.Add(property.Name, property.Value);
            }
            return stamped;
        }

        /// <summary>
        /// The site's options for the country, else its preferred country's, else its first.
        /// </summary>
        private static JToken CountryOption(JObject site, string isoCountry)
        {
            var options = site["country_options"];
            return options.FirstOrDefault(o => string.Equals((string)o["country_code"], isoCountry, StringComparison.OrdinalIgnoreCase))
                   ?? options.FirstOrDefault(o => (bool?)o["preferred_country"] == true)
                   ?? options.First();
        }

        /// <summary>
        /// Replaces each {dotted.path} (e.g. {trips.0.from}) with that value of the request,
        /// URL-encoded; a missing value gives an empty string.
        /// </summary>
        private static string Fill(string template, JToken request)
        {
            return Regex.Replace(template ?? "", @"\{([\w.]+)\}", match =>
            {
                JToken value = request;
                foreach (var part in match.Groups[1].Value.Split('.'))
                {
                    value = value is JArray array
                        ? (int.TryParse(part, out var index) && index < array.Count ? array[index] : null)
                        : value is JObject obj ? obj[part] : null;
                }
                if (value == null || value.Type == JTokenType.Null)
                {
                    return "";
                }
                return Uri.EscapeDataString(value.Type == JTokenType.String ? (string)value : value.ToString(Formatting.None));
            });
        }
    }
}
