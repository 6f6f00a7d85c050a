/*
 * Points is the zero member, so an unset DefaultPanel means Points.
 */
namespace Lanrovo.Mobile.ViewModels
{
    public enum DefaultPanel
    {
        Points,
        Credits
    }
}
