/*
 * Builds the notification detail page and sizes its attachment placeholder from the screen width.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class NotificationDetailPage : TalvabexContentPage<NotificationDetailViewModel>
{
    public NotificationDetailPage()
    {
        InitializeComponent();
        var screenWidth = App.Current.ScreenWidth;
        // Height scales with width, e.g. width 390 gives about 219.
        AttachmentPlaceHolder.HeightRequest = screenWidth / 1.78;
    }
}
