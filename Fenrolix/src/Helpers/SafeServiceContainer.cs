using MvvmCross;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// Resolves platform services from the IoC container; a service that is not registered gives
    /// null.
    /// </summary>
    public static class SafeServiceContainer
    {
        public static T Resolve<T>() where T : class
        {
            return Mvx.CanResolve<T>() ? Mvx.Resolve<T>() : null;
        }
    }
}
