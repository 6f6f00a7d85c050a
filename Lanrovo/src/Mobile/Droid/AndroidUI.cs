/*
 * Converts dp to and from pixels with the activity's screen density.
 */
using Android.App;
using Android.Content;
using Android.Util;

namespace Lanrovo.Mobile.Droid
{
    public class AndroidUI
    {
        public static int dpToPx(Activity activity, float dp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, activity.Resources.DisplayMetrics);
        }

        public static int pxToDp(Activity activity, float px)
        {
            // Adding 0.5 rounds: 45 px at density 2 gives 23.
            return (int)(px / activity.Resources.DisplayMetrics.Density + 0.5);
        }
    }
}
