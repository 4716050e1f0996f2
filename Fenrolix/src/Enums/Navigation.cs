/*
 * Form views and history view, with Form as zero and default.
 */
namespace Fenrolix.Enums
{
    public enum Navigation
    {
        Form = 0,
        FormSites = 1,
        FormMyPicks = 2,
        FormWebViews = 3,
        HistoryView = 4,
    }
}
