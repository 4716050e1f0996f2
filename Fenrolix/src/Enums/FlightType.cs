/*
 * Flight trip kinds, with None as zero and the default.
 */
namespace Fenrolix.Enums
{
    public enum FlightType
    {
        None = 0,
        RoundTrip = 1,
        OneWay = 2,
        MultiCity = 3,
    }
}
