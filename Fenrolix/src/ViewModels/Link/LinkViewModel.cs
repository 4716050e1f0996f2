using Fenrolix.ViewModels.Base;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Fenrolix.ViewModels.Link
{
    /// <summary>
    /// An info page (FAQ, user agreement, privacy policy, about) shown in a web view.
    /// </summary>
    public class LinkViewModel : CommonViewModel, IMvxViewModel<string>
    {
        public LinkViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        public string Link { get; set; }

        public void Prepare(string link)
        {
            Link = link;
        }
    }
}
