// Placeholders until the forms' view models are written; not to be merged.
using System;
using Fenrolix.Models.Requests;
using Fenrolix.Services.DataStore.StartSettingsStore;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    public class FormFlightViewModel : FormFlight1ViewModel
    {
        public FormFlightViewModel(IMvxNavigationService navigationService) : base(navigationService) { }
        protected override BaseStartSettingsStore StartSettingsStore => throw new NotImplementedException();
        protected override bool IsFormValid => throw new NotImplementedException();
        protected override string SearchName => throw new NotImplementedException();
        protected override void InitFormDefaults() => throw new NotImplementedException();
        protected override void RestoreState(string state) => throw new NotImplementedException();
        protected override BaseSearchRequestData CreateSearchRequestData() => throw new NotImplementedException();
        protected override object GetState(bool full) => throw new NotImplementedException();
        protected override string CheckFields() => throw new NotImplementedException();
    }

    public class FormCarViewModel : FormViewModel
    {
        public FormCarViewModel(IMvxNavigationService navigationService) : base(navigationService) { }
        protected override BaseStartSettingsStore StartSettingsStore => throw new NotImplementedException();
        protected override bool IsFormValid => throw new NotImplementedException();
        protected override string SearchName => throw new NotImplementedException();
        protected override void InitFormDefaults() => throw new NotImplementedException();
        protected override void RestoreState(string state) => throw new NotImplementedException();
        protected override BaseSearchRequestData CreateSearchRequestData() => throw new NotImplementedException();
        protected override object GetState(bool full) => throw new NotImplementedException();
        protected override string CheckFields() => throw new NotImplementedException();
    }

    public class FormCruiseViewModel : FormViewModel
    {
        public FormCruiseViewModel(IMvxNavigationService navigationService) : base(navigationService) { }
        protected override BaseStartSettingsStore StartSettingsStore => throw new NotImplementedException();
        protected override bool IsFormValid => throw new NotImplementedException();
        protected override string SearchName => throw new NotImplementedException();
        protected override void InitFormDefaults() => throw new NotImplementedException();
        protected override void RestoreState(string state) => throw new NotImplementedException();
        protected override BaseSearchRequestData CreateSearchRequestData() => throw new NotImplementedException();
        protected override object GetState(bool full) => throw new NotImplementedException();
        protected override string CheckFields() => throw new NotImplementedException();
    }
}
