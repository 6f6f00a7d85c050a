/*
 * Computes the bottom padding for the QR code scan layout from the laid-out height, the screen
 * height and the account's paused or on-hold state. The result is never negative.
 */
using Microsoft.Maui.Layouts;

namespace Lanrovo.Mobile.Utilities;

    public static class SizingHelper
    {
        public static double QRCodeScanPadding(double layoutHeight)
        {
            double bottomPadding = 0;
            double contentViewHeightAdjustment = 0;

            if(Account.Instance?.CustomerAcctStatus != null)
            {
                if (Account.Instance.CustomerAcctStatus.IsPaused || Account.Instance.CustomerAcctStatus.IsOnHold)
                {
                    contentViewHeightAdjustment = 90;
                }
            }

            if (layoutHeight > 0)
            {
                if (App.Current.ScreenHeight <= 900)
                {
                    // On screens up to 900 high, a paused account with layoutHeight 600 gives 740
                    // + 90 - 600 = 230. Taller screens keep 0.
                    bottomPadding = 740 + contentViewHeightAdjustment - layoutHeight;
                }
            }
            else
            {
                // Before layout, when the height is 0 or less, the fixed 825 applies regardless of
                // screen height or account state.
                bottomPadding = 825;
            }

            if (bottomPadding < 0)
            {
                bottomPadding = 0;
            }

            return bottomPadding;
        }
    }
