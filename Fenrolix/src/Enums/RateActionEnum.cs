/*
 * Rating prompt responses numbered from 1, so zero matches none.
 */
namespace Fenrolix.Enums
{
    public enum RateActionEnum
    {
        Cancel = 1,
        Send = 2,
        NoThanks = 3,
        RemindMeLater = 4,
        RateItNow = 5,
    }
}
