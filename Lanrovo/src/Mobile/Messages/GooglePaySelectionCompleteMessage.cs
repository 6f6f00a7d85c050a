/*
 * Plain holder for an Android Intent, not derived from ValueChangedMessage.
 */
using Android.Content;

namespace Lanrovo.Mobile.Messages;

public class GooglePaySelectionCompleteMessage(Intent intent)
{
    public Intent Intent { get; set; } = intent;
}
