/*
 * Platform kinds numbered 0 to 5, with Droid as the default.
 */
namespace Fenrolix.Enums
{
    public enum Os
    {
        Droid = 0,
        Touch = 1,
        WinPhone = 2,
        WinStore = 3,
        Mac = 4,
        Wpf = 5,
    }
}
