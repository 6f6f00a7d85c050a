/*
 * Level1 is set to 1 and the next four follow as 2 to 5; LevelAll stands apart at 99.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum BreadcrumbLevel
    {
        Level1 = 1,
        Level2,
        Level3,
        Level4,
        Level5,
        LevelAll = 99
    }
}
