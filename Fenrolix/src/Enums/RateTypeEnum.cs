/*
 * Rating request kinds numbered 1 to 4, so zero matches none.
 */
namespace Fenrolix.Enums
{
    public enum RateTypeEnum
    {
        App = 1,
        Store = 2,
        Feedback = 3,
        Subscribe = 4,
    }
}
