/*
 * Direction of a number picker step: increment or decrement.
 */
namespace Fenrolix.Droid.Controls.NumberPicker.Enums
{
    public enum ActionEnum
    {
        Increment,
        Decrement
    }
}
