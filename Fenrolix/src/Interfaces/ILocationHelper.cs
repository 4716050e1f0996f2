/*
 * Contract returning a Location, directly or by coordinates, and Coordinates.
 */
namespace Fenrolix.Interfaces
{
    public interface ILocationHelper
    {
        Location GetLocation();
        Location GetLocationByCoordinates();
        Coordinates GetCoordinates();
    }
}
