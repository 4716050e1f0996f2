/*
 * Describes the running build for JSON output. Revision and both dates start at fixed placeholder
 * values. The API host, build type, app version and app build are filled in at construction from
 * ApiEndpoints and the platform details service.
 */
using Newtonsoft.Json;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Services;

namespace Fenrolix.Models
{
    public class BuildInfo
    {
        /// <summary>
        /// Placeholder time at the Unix epoch, kept until real build dates are assigned.
        /// </summary>
        private const string DefaultBuildDate = "1970-01-01 00:00:00";
        private const string DefaultRevision = "0";

        public BuildInfo()
        {
            Revision = DefaultRevision;
            RevisionDate = DefaultBuildDate;
            BuildDate = DefaultBuildDate;
            ApiHost = ApiEndpoints.Host;
            // IPlatformDetails is resolved again for each of these three values, and each call is
            // made directly on the result, so construction needs SafeServiceContainer to return an
            // instance.
            BuildType = SafeServiceContainer.Resolve<IPlatformDetails>().BuildType();
            AppVersion = SafeServiceContainer.Resolve<IPlatformDetails>().AppVersion();
            AppBuild = SafeServiceContainer.Resolve<IPlatformDetails>().AppBuild();
        }

        [JsonProperty("revision")]
        public string Revision { get; set; }

        [JsonProperty("revision_date")]
        public string RevisionDate { get; set; }

        [JsonProperty("build_date")]
        public string BuildDate { get; set; }

        [JsonProperty("api_host")]
        public string ApiHost { get; set; }

        [JsonProperty("build_type")]
        public string BuildType { get; set; }

        [JsonProperty("app_version")]
        public string AppVersion { get; set; }

        [JsonProperty("app_build")]
        public string AppBuild { get; set; }
    }
}
