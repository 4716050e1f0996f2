// Stand-in for the app's backend (and the geocoding service), which can't be had here: a small
// HttpListener server on 127.0.0.1 that answers every call the client makes from the data files in
// Data/ (re-read on every request) and from the request. This file: listening, routing, the reply
// envelope, the calls that are only stored (rate, e-mail, push, statistics, test queries), sign-in
// and geocoding.
using System.Globalization;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenrolix.Server
{
    public sealed partial class ReplacementServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        private readonly string _dataDirectory;

        /// <summary>
        /// Every body of the calls that are only stored, with its path.
        /// </summary>
        private readonly List<JObject> _received = new List<JObject>();

        /// <summary>
        /// Issued tokens and the sign-in body each was issued for.
        /// </summary>
        private readonly Dictionary<string, JToken> _tokens = new Dictionary<string, JToken>();

        /// <summary>
        /// Starts listening at once; requests are served one at a time on a pool thread.
        /// </summary>
        public ReplacementServer(int port, string dataDirectory = null)
        {
            _dataDirectory = dataDirectory ?? Path.Combine(AppContext.BaseDirectory, "Data");
            Url = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(Listen);
        }

        public string Url { get; }

        /// <summary>
        /// What was received so far on the calls that are only stored: path and body.
        /// </summary>
        public IReadOnlyList<JObject> Received
        {
            get { lock (_received) return _received.ToList(); }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // The listener was closed.
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var status = 200;
            JObject reply;
            try
            {
                var path = context.Request.Url.AbsolutePath.Trim('/');
                if (path == "maps/api/geocode/json")
                {
                    reply = Geocode(context.Request.QueryString["latlng"]);
                }
                else
                {
                    string text;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        text = reader.ReadToEnd();
                    }
                    reply = Answer(path, string.IsNullOrWhiteSpace(text) ? new JObject() : Parse(text));
                }
                if (reply == null)
                {
                    status = 404;
                    reply = Envelope(false, Error(404, "Not found"), null, null);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: {context.Request.Url.AbsolutePath}: {e.Message}");
                status = 500;
                reply = Envelope(false, Error(500, e.Message), null, null);
            }

            var bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The backend calls, all under api/; null when the path or the plugin is unknown.
        /// </summary>
        private JObject Answer(string path, JToken body)
        {
            var parts = path.Split('/');
            if (parts[0] != "api" || parts.Length < 2 || parts.Length > 3)
            {
                return null;
            }
            var plugin = 0;
            var hasPlugin = parts.Length == 3;
            if (hasPlugin && !int.TryParse(parts[2], out plugin))
            {
                return null;
            }

            var app = Load("app.json");
            if ((int?)body.SelectToken("build_info.app_build") < (int)app["min_app_build"])
            {
                return Envelope(false, Error(1002, (string)app["upgrade_message"]), null, null);
            }

            switch (parts[1])
            {
                case "sites-settings" when !hasPlugin:
                    return SitesSettings(body);
                case "settings" when hasPlugin:
                    return Settings(plugin);
                case "search" when hasPlugin:
                    return Search(plugin, body);
                case "site-queries" when !hasPlugin:
                    return SiteQueries();
                case "test-query" when hasPlugin:
                    Console.WriteLine($"test-query {plugin}: {body.ToString(Formatting.None)}");
                    return Store(path, body);
                case "critical-update" when !hasPlugin:
                    return CriticalUpdate(body);
                case "sign-in" when !hasPlugin:
                    return SignIn(body);
                case "rate" when !hasPlugin:
                case "email" when !hasPlugin:
                case "push" when !hasPlugin:
                case "statistics" when !hasPlugin:
                    var line = body.ToString(Formatting.None);
                    Console.WriteLine($"{parts[1]}: {(line.Length > 160 ? line.Substring(0, 160) + "…" : line)}");
                    return Store(path, body);
                default:
                    return null;
            }
        }

        private JObject Store(string path, JToken body)
        {
            lock (_received) _received.Add(new JObject { ["path"] = path, ["body"] = body });
            return Envelope(true, null, null, null);
        }

        /// <summary>
        /// A new GUID token for each sign-in; the user id counts the tokens issued.
        /// </summary>
        private JObject SignIn(JToken body)
        {
            var token = Guid.NewGuid().ToString();
            _tokens[token] = body;
            var idUser = _tokens.Count.ToString(CultureInfo.InvariantCulture);
            Console.WriteLine($"sign-in: user {idUser}");
            return Envelope(true, null, null, new JObject { ["token"] = token, ["login"] = "user" + idUser, ["id_user"] = idUser });
        }

        /// <summary>
        /// The country whose box holds the point, the smallest box where boxes overlap; the plain
        /// geocoding reply, not the envelope.
        /// </summary>
        private JObject Geocode(string latlng)
        {
            var point = latlng.Split(',').Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            var country = Load("countries.json")
                .Where(c => point[0] >= (double)c["south"] && point[0] <= (double)c["north"] &&
                            point[1] >= (double)c["west"] && point[1] <= (double)c["east"])
                .OrderBy(c => ((double)c["north"] - (double)c["south"]) * ((double)c["east"] - (double)c["west"]))
                .FirstOrDefault();
            if (country == null)
            {
                return new JObject { ["results"] = new JArray(), ["status"] = "ZERO_RESULTS" };
            }

            var component = new JObject
            {
                ["long_name"] = country["name"],
                ["short_name"] = country["code"],
                ["types"] = new JArray("country", "political")
            };
            return new JObject
            {
                ["results"] = new JArray(new JObject { ["address_components"] = new JArray(component) }),
                ["status"] = "OK"
            };
        }

        private static JObject Envelope(bool success, JObject error, long? nextUpdateTime, JToken data)
        {
            return new JObject
            {
                ["success"] = success,
                ["error"] = error,
                ["next_update_time"] = nextUpdateTime,
                ["data"] = data
            };
        }

        private static JObject Error(int code, string message)
        {
            return new JObject { ["code"] = code, ["message"] = message, ["errorMessage"] = message };
        }

        /// <summary>
        /// Now plus FENROLIX_SERVER_TTL seconds (3600 when unset), in whole Unix seconds.
        /// </summary>
        private static long NextUpdateTime()
        {
            var ttl = Environment.GetEnvironmentVariable("FENROLIX_SERVER_TTL");
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (string.IsNullOrEmpty(ttl) ? 3600 : long.Parse(ttl));
        }

        private JToken Load(string fileName)
        {
            return Parse(File.ReadAllText(Path.Combine(_dataDirectory, fileName)));
        }

        /// <summary>
        /// Dates stay the strings they were, so they go back into URLs and JSON unchanged.
        /// </summary>
        private static JToken Parse(string json)
        {
            return JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }
    }
}
