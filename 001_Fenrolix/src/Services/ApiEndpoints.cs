using System;

namespace Fenrolix.Services
{
    /// <summary>
    /// The backend's address: the FENROLIX_API_HOST environment variable, else the production
    /// host. The developer menu can switch it at run time.
    /// </summary>
    public static class ApiEndpoints
    {
        public const string ProductionHost = "https://api.fenrolix.example";

        public static string Host { get; set; } = Environment.GetEnvironmentVariable("FENROLIX_API_HOST") ?? ProductionHost;
    }
}
