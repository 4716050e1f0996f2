/*
 * Reasons for fetching settings, with Non as zero and default.
 */
namespace Fenrolix.Enums
{
    public enum WhyGetSettings
    {
        Non = 0,
        ByForm = 1,
        GetListSites = 2,
        GetSitesOptions = 3,
    }
}
