using Fenrolix.Models;
using Fenrolix.Services.DataStore.SiteStores;

namespace Fenrolix.Services
{
    public static class DialogService
    {
        public static BuildInfo BuildInfo()
        {
            return new BuildInfo();
        }

        /// <summary>
        /// The build-info text; with the site versions it adds each form's cached site list
        /// version.
        /// </summary>
        public static string Message(bool withSitesVersions)
        {
            var buildInfo = BuildInfo();
            var message = $"{buildInfo.BuildType} {buildInfo.AppVersion} ({buildInfo.AppBuild})\nBuild date: {buildInfo.BuildDate}\nRevision: {buildInfo.Revision} ({buildInfo.RevisionDate})\nServer: {buildInfo.ApiHost}";
            return withSitesVersions ? message + "\n" + SitesSettingsDbStore.GetAllSettingsSitesVersion() : message;
        }
    }
}
