namespace Fenrolix.Helpers
{
    /// <summary>
    /// Build flags; the hidden developer gestures flip them at run time.
    /// </summary>
    public static class DeveloperOptions
    {
        public static bool PRODUCTION = true;

        public static bool DEVELOPER_MODE = false;

        public static bool HIDE_PRINT_BUTTON = false;
    }
}
