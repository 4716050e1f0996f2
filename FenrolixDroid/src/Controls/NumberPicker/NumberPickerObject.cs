using Fenrolix.Models;

namespace Fenrolix.Droid.Controls.NumberPicker
{
    /// <summary>
    /// What a SafeNumberPicker counts: the traveller type it edits and, for repeated rows such as
    /// child ages, the row's index in its collection.
    /// </summary>
    public class NumberPickerObject
    {
        public int IdCollection { get; set; }

        public TravelerType TravelerType { get; set; }
    }
}
