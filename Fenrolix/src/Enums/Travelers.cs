/*
 * Traveler kinds with explicit values; Children is 3 though declared second.
 */
namespace Fenrolix.Enums
{
    public enum Travelers
    {
        None = 0,
        Children = 3,
        Adults = 1,
        Pensioners = 2,
    }
}
