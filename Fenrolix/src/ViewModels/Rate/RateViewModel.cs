using Fenrolix.Enums;
using Fenrolix.Helpers;
using Fenrolix.ViewModels.Base;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Rate
{
    /// <summary>
    /// The in-app rating screen: a score from 0 to 10 or a cancel; either way the screen is not
    /// offered again and the rate prompt follows instead.
    /// </summary>
    public class RateViewModel : CommonViewModel
    {
        /// <summary>
        /// From this score the prompt asks for a store rating, below it for feedback.
        /// </summary>
        public const int GoodRate = 8;

        public RateViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        public string RateViewTitle => "How likely are you to recommend Fenrolix Travel Search to a friend?";

        public string From0Title => "0 - not likely, 10 - very likely";

        public void SendRate(int rate)
        {
            CheckRateHelper.Send(RateActionEnum.Send, RateTypeEnum.App, rate);
            Helpers.Settings.RateDialogId = rate >= GoodRate ? 1 : 2;
            Helpers.Settings.ShowRateView = false;
            Helpers.Settings.ShowRateAlert = true;
        }

        public void SendCancel()
        {
            CheckRateHelper.Send(RateActionEnum.Cancel, RateTypeEnum.App, -1);
            Helpers.Settings.RateDialogId = 3;
            Helpers.Settings.ShowRateView = false;
            Helpers.Settings.ShowRateAlert = true;
        }
    }
}
