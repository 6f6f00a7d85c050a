/*
 * Numbers the main page tabs zero to four, from Home through More.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum MainPageTab
    {
        Home = 0,
        Movies = 1,
        Theaters = 2,
        Rewards = 3,
        More = 4
    }
}
