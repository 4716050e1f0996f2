/*
 * Search form kinds, from Flight to Package, with None as zero.
 */
namespace Fenrolix.Enums
{
    public enum FormMode
    {
        None = 0,
        Flight = 1,
        Car = 2,
        Cruise = 3,
        Hotel = 4,
        Package = 5,
    }
}
