using Fenrolix.Enums;
using Fenrolix.Interfaces;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// Which platform runs the app, from its registered IPlatformDetails.
    /// </summary>
    public static class Resolver
    {
        public static bool IsAndroid => SafeServiceContainer.Resolve<IPlatformDetails>()?.Os == Os.Droid;

        public static bool IsIos => SafeServiceContainer.Resolve<IPlatformDetails>()?.Os == Os.Touch;
    }
}
