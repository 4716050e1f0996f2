using Fenrolix.Interfaces;
using Fenrolix.Services.DataStore;
using Fenrolix.ViewModels.Start;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Fenrolix
{
    /// <summary>
    /// The core's start: the platform's set-up runs Initialize, which registers the core's
    /// services and starts with StartViewModel. Also the app-wide state shared by the core and
    /// the platform views.
    /// </summary>
    public class App : MvxApplication
    {
        /// <summary>
        /// Saved search to reopen on start (from a notification); 0 means none.
        /// </summary>
        public static int IdQuery { get; set; }

        public static bool TwoWindowMode { get; set; }

        public static bool DoNotOpenWebView { get; set; }

        public static string SiteNamePersistant { get; set; }

        public override void Initialize()
        {
            Mvx.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
            Mvx.LazyConstructAndRegisterSingleton<IMigrationDb, MigrationDb>();
            RegisterAppStart<StartViewModel>();
        }
    }
}
