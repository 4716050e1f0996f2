/*
 * A MvvmCross Android views container whose only change is how intents are prepared for
 * presentation.
 */
using Android.Content;
using MvvmCross.Core;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace Fenrolix.Droid.Helpers
{
    public class FenrolixMvxAndroidViewsContainer : MvxAndroidViewsContainer
    {
        public FenrolixMvxAndroidViewsContainer(Context applicationContext) : base(applicationContext)
        {
        }

        /// <summary>
        /// Left empty, so intents go out as built, without the base class's adjustment.
        /// </summary>
        protected override void AdjustIntentForPresentation(Intent intent, MvxViewModelRequest request)
        {
        }
    }
}
