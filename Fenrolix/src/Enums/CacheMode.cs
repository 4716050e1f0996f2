/*
 * Two cache uses, ListSites as zero and PrepareRequest as one.
 */
namespace Fenrolix.Enums
{
    public enum CacheMode
    {
        ListSites = 0,
        PrepareRequest = 1,
    }
}
