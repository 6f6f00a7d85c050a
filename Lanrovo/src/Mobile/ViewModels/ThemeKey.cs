/*
 * Dark is zero and so the default, ahead of Light and Default.
 */
namespace Lanrovo.Mobile.ViewModels
{
    public enum ThemeKey
    {
        Dark,
        Light,
        Default
    }
}
