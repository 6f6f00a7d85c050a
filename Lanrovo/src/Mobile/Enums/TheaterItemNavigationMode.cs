/*
 * Tells whether navigating to a theater item creates a new one or updates an existing one.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum TheaterItemNavigationMode
    {
        New,
        UpdateExisting
    }
}
