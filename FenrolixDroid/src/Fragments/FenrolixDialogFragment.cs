/*
 * A dialog fragment base that keeps its inflated view and lets subclasses set a named property on
 * a child view by reflection, doing nothing when the child or property is not found.
 */
using System.Reflection;
using Android.App;
using Android.Views;

namespace Fenrolix.Droid.Fragments
{
    public class FenrolixDialogFragment: DialogFragment
    {
        public View InflatedView { get; set; }

        protected void SetViewProperty(int id, string propertyName, object value)
        {
            var intermediateView = InflatedView.FindViewById(id);

            if (intermediateView == null) return;

            PropertyInfo targetProperty = intermediateView.GetType().GetProperty(propertyName);

            if (null != targetProperty)
            {
                targetProperty.SetValue(intermediateView, value);
            }

        }
    }
}
