/*
 * Callback outcomes numbered from 1, so a default of 0 matches none.
 */
namespace Fenrolix.Enums
{
    public enum JsCallbackAction
    {
        Success = 1,
        Timeout = 2,
        Error = 3,
        Info = 4,
        Reload = 5,
        Alert = 6,
        JqueryLoaded = 7,
    }
}
