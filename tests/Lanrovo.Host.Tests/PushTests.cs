using AndroidX.Core.App;
using Lanrovo.Mobile;

namespace Lanrovo.Host.Tests;

/// <summary>
/// The push path: a message the messaging service receives becomes a shown
/// notification and an entry on the notifications page, and tapping it opens the app on them.
/// </summary>
[Collection("Phone")]
public class PushTests
{
    private readonly PhoneFixture _phone;

    public PushTests(PhoneFixture phone) => _phone = phone;

    [Fact]
    public async Task APushIsShownListedAndItsTapOpensTheNotifications()
    {
        var app = _phone.App;
        await app.Home();

        await app.Ui.Invoke(() => { _phone.Phone.Push("Tonight only", "Iron Meridian at 9 PM"); return true; });
        var shown = NotificationManagerCompat.From(null).ShownNotifications.Values.Last(n => n.ContentTitle == "Tonight only");
        var list = await app.Tap("toolbar: Notifications");
        await app.Ui.Invoke(() => { MainActivity.Instance.OnNewIntent(shown.ContentIntent.Intent); return true; });

        Assert.Equal("Iron Meridian at 9 PM", shown.ContentText);
        Assert.Contains("Tonight only", list);
        Assert.True(App.LaunchedFromNotificationReceived);
        App.LaunchedFromNotificationReceived = false;
        await app.Home();
    }
}
