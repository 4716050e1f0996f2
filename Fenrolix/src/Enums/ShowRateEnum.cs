/*
 * Which rating prompt to show; zero is ShowRateView, DontShow is 4.
 */
namespace Fenrolix.Enums
{
    public enum ShowRateEnum
    {
        ShowRateView = 0,
        ShowRateAlert = 1,
        ShowFeedbackAlert = 2,
        ShowSubscribeAlert = 3,
        DontShow = 4,
    }
}
