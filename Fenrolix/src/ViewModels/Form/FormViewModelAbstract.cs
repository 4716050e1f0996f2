using System.Threading;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.ViewModels.Base;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// One entry of a form's screen stack.
    /// </summary>
    public class NavigationObject
    {
        public Navigation NavigationType { get; set; }

        /// <summary>
        /// The searched sites shown by a web views entry.
        /// </summary>
        public System.Collections.Generic.List<int> SearchSiteIds { get; set; }
    }

    /// <summary>
    /// The steps of a form's search that the property and command halves call; FormViewModel and
    /// the per-form view models implement them.
    /// </summary>
    public abstract class FormViewModelAbstract : CommonViewModel
    {
        protected FormViewModelAbstract(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        public int FormModeId { get; set; }

        /// <summary>
        /// The form's state; the reduced one (full false) keeps only what the search depends on.
        /// </summary>
        protected abstract object GetState(bool full);

        protected abstract void CheckAdultsForFlight();

        public abstract void ChangeBottomMenuButtonsState();

        /// <summary>
        /// The first input error's message, or an empty string.
        /// </summary>
        protected abstract string CheckFields();

        public abstract bool RightNavigationButtonAction();

        protected abstract void SetGoButtonEnabled(bool enabled);

        protected abstract void NavigationObjectsAdd(Navigation navigation);

        protected abstract void InvokeNavigationObject(int index);

        public abstract void CancellationTokenSourceCancel();

        protected abstract CancellationTokenSource GetTokenSource();

        protected abstract void SerializeFormSearchRequestData();

        protected abstract void PrepareFormSearchRequestData();

        protected abstract Task<bool> GetSites();

        protected abstract void AddSitesToPrepareFormSearchRequestData();

        protected abstract void SaveSearch();

        protected abstract void BackupFormSearchRequestData();
    }
}
