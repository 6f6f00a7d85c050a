// The Android resource ids that the app's code names. The Android build generates this class from
// the app's resources; that build is not run here, so the ids are written out, numbered as aapt
// numbers them (0x7f, then the type, then the entry in name order).
namespace Lanrovo.Mobile
{
    public partial class Resource
    {
        public partial class Color
        {
            public const int splashscreen_background = 0x7f010000;
        }

        public partial class Drawable
        {
            public const int cursor_pointer_entry = 0x7f020000;
            public const int notification_icon_small = 0x7f020001;
        }
    }
}
