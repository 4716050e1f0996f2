/*
 * Three button states, numbered 0 to 2 from Disabled to Active.
 */
namespace Fenrolix.Enums
{
    public enum ButtonState
    {
        Disabled = 0,

        Enabled = 1,

        Active = 2,
    }
}
