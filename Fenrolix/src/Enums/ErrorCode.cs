/*
 * Integer codes asking for updated settings or an updated app.
 */
namespace Fenrolix.Enums
{
    public static class ErrorCode
    {
        public const int NeedUpdateSettings = 1001;
        public const int NeedUpdateApp = 1002;
    }
}
