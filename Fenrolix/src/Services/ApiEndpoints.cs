using System;
using System.Linq;

namespace Fenrolix.Services
{
    /// <summary>
    /// The backend's address: the FENROLIX_API_HOST environment variable, else the production
    /// host. The developer menu can switch it at run time.
    /// </summary>
    public static class ApiEndpoints
    {
        public const string ProductionHost = "https://api.fenrolix.example";

        public const string TestHost = "https://test-api.fenrolix.example";

        private static readonly string[] Hosts = { Environment.GetEnvironmentVariable("FENROLIX_API_HOST") ?? ProductionHost, ProductionHost, TestHost };

        public static string Host { get; private set; } = Hosts[0];

        /// <summary>
        /// Switches to the next of the configured, production and test hosts.
        /// </summary>
        public static string ChangeHost()
        {
            var hosts = Hosts.Distinct().ToList();
            return Host = hosts[(hosts.IndexOf(Host) + 1) % hosts.Count];
        }
    }
}
