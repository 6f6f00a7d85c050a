/*
 * Actions start at 1, so a zero value matches neither Add nor Remove.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum WatchListChangeAction
    {
        Add = 1,
        Remove = 2
    }
}
