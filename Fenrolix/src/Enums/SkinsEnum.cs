/*
 * Colour skins, with None as zero and the default value.
 */
namespace Fenrolix.Enums
{
    public enum SkinsEnum
    {
        None = 0,
        Blue = 1,
        Gray = 2,
        DarkGray = 3,
    }
}
