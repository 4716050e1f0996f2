/*
 * Panel positions, with None as zero and Center as one.
 */
namespace Fenrolix.Helpers.PresentationHint
{
    public enum PanelEnum
    {
        None = 0,
        Center = 1,
        Left = 2,
        Right = 3,
    }
}
