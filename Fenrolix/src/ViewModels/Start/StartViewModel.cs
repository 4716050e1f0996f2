using System.Threading.Tasks;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using Fenrolix.Models.Requests;
using Fenrolix.Models.Requests.StatisticsModels;
using Fenrolix.Services;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Base;
using Fenrolix.ViewModels.Home;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Start
{
    /// <summary>
    /// The main activity's view model: the app's start-up with the backend, home, share
    /// statistics.
    /// </summary>
    public class StartViewModel : CommonViewModel
    {
        public StartViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        /// <summary>
        /// Signs in once (the token is kept), then asks whether settings or sites must be fetched
        /// again before their valid till.
        /// </summary>
        public async Task InitViewModel()
        {
            Loading = true;
            Utils.CleanUpdateInfo();
            await CheckDatabase();
            if (string.IsNullOrEmpty(Helpers.Settings.AccessToken))
            {
                var result = await HandleRequestService.Instance.HandleSignInRequest(new SignInRequestData
                {
                    DeviceInfo = SafeServiceContainer.Resolve<IDeviceHelper>().GetDeviceInfo(),
                    ReferrerInfo = Helpers.Settings.ReferrerInfo
                });
                var signIn = result.ResponseObject?.Data;
                if (signIn != null)
                {
                    Helpers.Settings.AccessToken = signIn.Token;
                    Helpers.Settings.LoginUser = signIn.Login;
                    Helpers.Settings.IdUser = signIn.IdUser;
                }
            }

            await BaseStartSettingsStore.CriticalUpdate();
            Loading = false;
        }

        public void ShowHome()
        {
            ShowMvxViewModel<HomeViewModel>();
        }

        /// <summary>
        /// Share statistics: the app the user shared to.
        /// </summary>
        public void SendQueryToServer(bool success, string appName, bool supportSuccessInfo)
        {
            var shareAppInfo = new ShareAppInfo { AppName = appName, Success = success, SupportSuccessInfo = supportSuccessInfo };
            Task.Run(() => HandleRequestService.Instance.HandleStatisticsRequest(new ShareStatisticsRequestData
            {
                StatisticsName = "share",
                ShareAppInfo = FenrolixJsonConvert.SerializeObject(shareAppInfo)
            }));
        }
    }
}
