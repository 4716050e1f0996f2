using Android.Content;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Services;
using Fenrolix.Interfaces;
using Fenrolix.Services;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Views;

namespace Fenrolix.Droid
{
    /// <summary>
    /// MvvmCross's start on Android: the platform services the core resolves, the database
    /// connection, and the views container that builds the activities' intents.
    /// </summary>
    public class Setup : MvxAppCompatSetup<App>
    {
        protected override void InitializeFirstChance()
        {
            Mvx.LazyConstructAndRegisterSingleton<IUserInteraction, UserInteraction>();
            Mvx.LazyConstructAndRegisterSingleton<IDeviceHelper, DeviceHelper>();
            Mvx.LazyConstructAndRegisterSingleton<IPlatformDetails, AndroidPlatformDetails>();
            Mvx.LazyConstructAndRegisterSingleton<ILocationHelper, LocationHelper>();
            Mvx.LazyConstructAndRegisterSingleton<ISqLite, SqLite>();
            // The receivers may have opened the connection already when the process started for
            // them.
            if (!Db.ConnectionIsSet())
            {
                Db.SetConnection(new SqLite().GetAsyncConnection());
            }
            base.InitializeFirstChance();
        }

        protected override MvxAndroidViewsContainer CreateViewsContainer(Context applicationContext)
        {
            return new FenrolixMvxAndroidViewsContainer(applicationContext);
        }
    }
}
