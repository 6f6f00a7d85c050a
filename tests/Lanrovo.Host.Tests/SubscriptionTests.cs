using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Lanrovo.Mobile;

namespace Lanrovo.Host.Tests;

/// <summary>
/// The movie-club membership: sign-up on the plans web page, the membership with its
/// credits and their history, plan change, pause, resume, cancel and reactivation, the payment
/// update, and the forced pause with its failed payment and delayed billing after a renewal the
/// stand-in's billing answers unpaid. Each test registers its own customer, or signs in as one of
/// the sample members (stubs/ApiServer/sample-data.json "Members"), and signs out.
/// </summary>
[Collection("Phone")]
public class SubscriptionTests
{
    private static readonly HttpClient Web = new(new HttpClientHandler { AllowAutoRedirect = false });
    private static readonly Regex Numbered = new(@"^\s*\[(\d+)\]");
    private static int _people;
    private readonly PhoneFixture _phone;
    private readonly Driver _app;
    private readonly Screen _screen;

    public SubscriptionTests(PhoneFixture phone)
    {
        _phone = phone;
        _app = phone.App;
        _screen = new Screen(phone.Phone);
    }

    private static string NextBilling(int months) => DateTime.Today.AddMonths(months).ToString("MMMM d, yyyy");

    [Fact]
    public async Task SignsUpForAPlanOnThePlansPage()
    {
        await Register();
        try
        {
            await _app.Home(3);
            await _app.WaitFor("Join Today");
            string signUp = await _app.Tap("Join Today");
            string url = WebAddress(signUp);
            string plans = await Web.GetStringAsync(url);
            Assert.Contains("Movie Club $9.99/month", plans);
            Assert.Contains("Movie Club Annual $99.00/year", plans);

            // No plan chosen: the page says so, the form lands on itself and the app stays put.
            var (status, landing) = await Post(url, "card=4111111111111111");
            Assert.Equal(HttpStatusCode.BadRequest, status);
            Assert.Contains("SubscriptionsSignupPage", await _app.Browse("web:", url));

            (_, landing) = await Post(url, "plan=1&card=4111111111111111");
            await _app.Browse("web:", landing);
            string confirmation = await _app.WaitFor("Welcome to Movie Club!");
            Assert.Contains("$9.99", confirmation);
            Assert.Contains("************1111", confirmation);
            Assert.Contains($"Your next billing date is {NextBilling(1)}.", confirmation);

            // The Rewards tab takes the new membership: its credit instead of the offer to join.
            await _app.Back();
            string rewards = await _app.WaitFor("1 Credit Available");
            Assert.Contains($"Next credit arrives {NextBilling(1)}", rewards);
            Assert.DoesNotContain("Join Today", rewards);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task ShowsTheMembershipItsCreditsAndTheirHistory()
    {
        await Register();
        try
        {
            await Join("plan=1&card=4111111111111111");
            string manage = await Manage();
            Assert.Contains("Movie Club", manage);
            Assert.Contains("$9.99", manage);
            Assert.Contains(NextBilling(1), manage);
            Assert.Contains("************1111", manage);
            Assert.Contains("#PauseMembership", manage);
            Assert.Contains("#CancelMembership", manage);
            // Billing is delayed only in the courtesy period, which an active member is not in.
            Assert.DoesNotContain("#DelayBilling", manage);
            Assert.DoesNotContain("#ResumeMembershipButton", manage);

            // The billing history lists the sign-up payment, which opens its confirmation.
            await _app.Tap("BillingHistory");
            await _app.WaitFor("Recurring Payments");
            string payment = await TapText("Movie Club");
            payment = await _app.WaitFor("Purchase Summary");
            Assert.Contains("$9.99", payment);
            Assert.DoesNotContain("Welcome to Movie Club!", payment);

            await _app.Home(3);
            await _app.Tap("CreditHistoryButton");
            await _app.WaitFor("Available Credits (1)");
            string history = await _app.Tap("AvailableCredits");
            Assert.Contains("Upcoming Credits (1)", history);
            Assert.Contains("Movie Club credit", history);
            Assert.Contains($"Awarded {DateTime.Today:MMMM d, yyyy} · Expires {DateTime.Today.AddMonths(3):MMMM d, yyyy}", history);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task ChangesThePlanAndConfirmsIt()
    {
        await Register();
        try
        {
            await Join("plan=1&card=4111111111111111");
            await Manage();
            await _app.Tap("SwitchMembership");
            string plans = await _app.WaitFor("Movie Club Annual");
            Assert.Contains("Your Current Plan", plans);

            // The current plan is selected: changing to it is refused and nothing changes.
            string refused = await _app.Tap("button: Change Plan");
            Assert.Contains("SubscriptionChangePlanPage", refused);
            Assert.DoesNotContain("Plan changed", refused);

            await TapText("Movie Club Annual");
            await _app.Tap("button: Change Plan");
            string confirmed = await _app.WaitFor("Plan changed");
            Assert.Contains("You are now on Movie Club Annual", confirmed);

            await _app.Tap("Done");
            string manage = await _app.WaitFor("$99.00");
            Assert.Contains("MembershipManagementPage", manage);
            Assert.Contains("/year", manage);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    /// <summary>
    /// A non-member is offered the sign-up; a Movie Club Lite member upgrades in the app instead.
    /// </summary>
    [Fact]
    public async Task UpgradesALiteMembershipInTheApp()
    {
        await Register();
        try
        {
            string offer = await Manage("Upgrade Membership");
            Assert.Contains("Movie Club pricing varies by theatre location.", offer);
            string url = WebAddress(await _app.Tap("button: Upgrade Membership"));
            Assert.Contains("mode=SignUp", url);
            var (_, landing) = await Post(url, "plan=2&card=4111111111111111");
            await _app.Browse("web:", landing);
            await _app.WaitFor("Welcome to Movie Club!");

            string lite = await Manage();
            Assert.Contains("$4.99", lite);
            await _app.Tap("UpgradeMembership");
            string upgrade = await _app.WaitFor("Yes, Upgrade Now");
            Assert.Contains("One ticket credit every month", upgrade);
            await _app.Tap("Yes, Upgrade Now");
            await _app.WaitFor("Welcome to Movie Club!");
            await _app.Tap("Okay");
            string manage = await _app.WaitFor("$9.99");
            Assert.DoesNotContain("#UpgradeMembership", manage);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task PausesTheMembershipFromItsNextBillingDate()
    {
        await Register();
        try
        {
            await Join("plan=1&card=4111111111111111");
            await Manage();
            string pause = await _app.Tap("PauseMembership");
            await _app.WaitFor("Pause Your Movie Club Membership");
            pause = await _app.Show();
            Assert.Contains("1 Month", pause);
            Assert.Contains(NextBilling(1), pause);
            Assert.Contains(DateTime.Today.AddMonths(2).ToString("MMMM dd, yyyy"), pause);

            await _app.Tap("PauseMembershipButton");
            // Billing moves to the end of the pause, which can be undone from here.
            string manage = await _app.WaitFor("#ResumeMembershipButton");
            Assert.Contains(NextBilling(2), manage);

            // A second pause is refused: the pause page does not open.
            Assert.DoesNotContain("SubscriptionPausePage", await _app.Tap("PauseMembership"));

            await _app.Home(3);
            string rewards = await _app.WaitFor("Your membership is scheduled to be paused.");
            Assert.Contains(NextBilling(2), rewards);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task ResumesAPausedMembershipAfterConfirming()
    {
        await Register();
        try
        {
            await Join("plan=1&card=4111111111111111");
            await Manage();
            await _app.Tap("PauseMembership");
            await _app.Tap("PauseMembershipButton");
            await _app.WaitFor("#ResumeMembershipButton");

            // Not interested: the pause stays.
            await _app.Tap("ResumeMembershipButton");
            await _app.WaitFor("Resume Your Membership");
            Assert.Contains("#ResumeMembershipButton", await TapText("Not Interested"));

            await _app.Tap("ResumeMembershipButton");
            string confirm = await _app.WaitFor("One ticket credit every month");
            Assert.Contains("You'll be charged $9.99 + tax today.", confirm);
            await _app.Tap("button: Resume Membership");
            string welcome = await _app.WaitFor("Welcome back to Movie Club!");
            Assert.Contains("20% off concessions", welcome);

            await _app.Tap("Choose Your Movie");
            string manage = await _app.WaitFor("#PauseMembership");
            Assert.DoesNotContain("#ResumeMembershipButton", manage);
            Assert.Contains(NextBilling(1), manage);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task CancelsTheMembershipOnTheWebPageAndReactivatesIt()
    {
        await Register();
        try
        {
            await Join("plan=1&card=4111111111111111");
            await Manage();
            string url = WebAddress(await _app.Tap("CancelMembership"));

            // "Keep my membership" closes the page and keeps it.
            string keep = await Web.GetStringAsync(url);
            Assert.Contains("/subscriptions/mobile/actionstopped", keep);
            string manage = await _app.Browse("web:", new Uri(new Uri(url), "/subscriptions/mobile/actionstopped").ToString());
            Assert.Contains("MembershipManagementPage", manage);
            Assert.Contains("#CancelMembership", manage);

            url = WebAddress(await _app.Tap("CancelMembership"));
            var (_, landing) = await Post(url, "");
            await _app.Browse("web:", landing);
            // Cancelled, Manage Your Membership no longer applies and closes.
            await _app.WaitFor("(MorePage)");
            await _app.Home(3);
            string rewards = await _app.WaitFor("Your Movie Club membership has been canceled.");
            Assert.Contains("Reactivate Membership", rewards);

            await _app.Tap("Reactivate Membership");
            rewards = await _app.WaitFor("Next credit arrives");
            Assert.DoesNotContain("has been canceled", rewards);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    /// <summary>
    /// The cancel page's alternatives: a pause from the next billing date, ending on the app's pause
    /// confirmation, or the annual plan from that date, ending on the plan change confirmation.
    /// </summary>
    [Theory]
    [InlineData("instead=pause", "When will my pause start?")]
    [InlineData("instead=change&plan=3", "Plan changed")]
    public async Task TheCancelPagePausesOrChangesThePlanInstead(string form, string confirmation)
    {
        await Register();
        try
        {
            await Join("plan=1&card=4111111111111111");
            await Manage();
            string url = WebAddress(await _app.Tap("CancelMembership"));
            var (_, landing) = await Post(url, form);
            await _app.Browse("web:", landing);
            string shown = await _app.WaitFor(confirmation);
            if (form == "instead=pause")
            {
                Assert.Contains(NextBilling(1), shown);
                Assert.Contains("#ResumeMembershipButton", await Manage());
            }
            else
                Assert.Contains("You are now on Movie Club Annual", shown);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task UpdatesTheMembershipPaymentCard()
    {
        await Register();
        try
        {
            await Join("plan=1&card=4111111111111111");
            await Manage();
            string url = WebAddress(await _app.Tap("EditPayment"));
            var (_, landing) = await Post(url, "card=4242424242424242&type=Visa");
            await _app.Browse("web:", landing);
            string manage = await _app.WaitFor("************4242");
            Assert.Contains("MembershipManagementPage", manage);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    /// <summary>
    /// A renewal that came due was answered unpaid: the Rewards tab shows the forced pause and the
    /// failed payment, whose panel leads to updating the card; the warning goes, the pause stays.
    /// </summary>
    [Fact]
    public async Task AFailedRenewalLeadsToUpdatingThePayment()
    {
        await _app.SignIn("lee@movieclub.example");
        try
        {
            await _app.Home(3);
            string rewards = await _app.WaitFor("#FailedPaymentPanel");
            Assert.Contains($"renewal of $9.99 on {DateTime.Today.AddDays(-20):MMMM d, yyyy} could not be charged to ************0005", rewards);
            Assert.Contains("#ForcedPauseLearnMore", rewards);

            string url = WebAddress(await _app.Tap("FailedPaymentPanel"));
            Assert.Contains("mode=EditPayment", url);
            var (_, landing) = await Post(url, "card=4242424242424242&type=Visa");
            await _app.Browse("web:", landing);
            await _app.WaitFor("1 Credit Available");
            Assert.True(await Gone("#FailedPaymentPanel"), await _app.Show());
            Assert.Contains("#ForcedPauseLearnMore", await _app.Show());
        }
        finally
        {
            await _app.SignOut();
        }
    }

    /// <summary>
    /// Two days after a renewal was answered unpaid, billing is delayed a month from the forced
    /// pause; resuming then charges now, which is answered unpaid and refused.
    /// </summary>
    [Fact]
    public async Task DelaysBillingInTheForcedPause()
    {
        var due = DateTime.Today.AddDays(-2);
        await _app.SignIn("dana@movieclub.example");
        try
        {
            await _app.Home(3);
            await _app.WaitFor("#ForcedPauseDelayBilling");
            await _app.Tap("ForcedPauseDelayBilling");
            string delay = await _app.WaitFor("Delay Membership");
            Assert.Contains("You can delay billing for 1 month", delay);
            Assert.Contains(due.AddMonths(1).ToString("MMMM dd, yyyy"), delay);

            await _app.Tap("button: Delay Membership");
            string rewards = await _app.WaitFor("#ForcedPauseResume");
            Assert.DoesNotContain("#ForcedPauseDelayBilling", rewards);
            Assert.Contains($"Next credit arrives {due.AddMonths(1):MMMM d, yyyy}", rewards);

            await _app.Tap("ForcedPauseResume");
            await _app.WaitFor("You'll be charged $9.99 + tax today.");
            await _app.Tap("button: Resume Membership");
            Assert.Contains("Unable to resume.", await _app.WaitFor("!! alert:"));
            await _app.Answer(null);

            // Billing is delayed once: the membership no longer offers it.
            string manage = await Manage();
            Assert.Contains(due.AddMonths(1).ToString("MMMM d, yyyy"), manage);
            Assert.DoesNotContain("#DelayBilling", manage);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    /// <summary>
    /// Billing can be delayed only in the forced pause after a failed renewal, within two weeks of
    /// it; a member whose renewal is still to come sees no forced pause.
    /// </summary>
    [Theory]
    [InlineData("eli@movieclub.example", true, true)]
    [InlineData("lee@movieclub.example", true, false)]
    [InlineData("sam@movieclub.example", false, false)]
    public async Task DelayBillingIsOfferedWhileTheFailedRenewalIsRecent(string email, bool forcedPause, bool canDelay)
    {
        await _app.SignIn(email);
        try
        {
            string manage = await Manage();
            Assert.Equal(forcedPause, manage.Contains("#ForcedPauseLearnMore"));
            Assert.Equal(canDelay, manage.Contains("#DelayBilling"));
            Assert.DoesNotContain("#ResumeMembershipButton", manage);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    /// <summary>
    /// Signed out, the sign-up page's own sign-in page is not shown: the app's sign-in opens.
    /// </summary>
    [Fact]
    public async Task SignUpWhileSignedOutOpensTheAppsSignIn()
    {
        await _app.Home(4);
        string signUp = await _app.OpenLink(_phone.Server.Address + "/movie-rewards/changesubscriptionplan");
        string url = WebAddress(signUp);
        Assert.DoesNotContain("customer_id", url);
        var start = await Web.GetAsync(url);
        Assert.Equal(HttpStatusCode.Redirect, start.StatusCode);

        await _app.Browse("web:", new Uri(new Uri(url), start.Headers.Location).ToString());
        string signIn = await _app.WaitFor("SignInPage");
        Assert.Contains("#emailAddressEntry", signIn);
    }

    // The customer's own steps: register, join, open Manage Your Membership, sign out.

    private async Task Register()
    {
        int n = Interlocked.Increment(ref _people);
        await _app.Home(4);
        await _app.Tap("SignIn");
        await TapText("Register");
        await TypeAfter("First Name", "Pat");
        await TypeAfter("Last Name", "Member");
        await TypeAfter("Email Address", $"club{n}-{Guid.NewGuid():N}@example.com");
        await TypeAfter("Password", "secret123");
        await TypeAfter("ZIP Code", "60601");
        await _app.Tap("RegisterButton");
        await _app.WaitFor("ManageDevicesButton");
        await _app.Tap("ManageDevicesButton");
        await _app.WaitFor("MovieRewardsPage");
    }


    private async Task Join(string form)
    {
        await _app.Home(3);
        await _app.WaitFor("Join Today");
        string url = WebAddress(await _app.Tap("Join Today"));
        var (_, landing) = await Post(url, form);
        await _app.Browse("web:", landing);
        await _app.WaitFor("Welcome to Movie Club!");
    }

    private async Task<string> Manage(string shows = "#EditPayment")
    {
        await _app.Home(4);
        await _app.Tap("YourAccount");
        await _app.WaitFor("Member Management");
        await TapText("Member Management");
        return await _app.WaitFor(shows);
    }

    // Helpers for what the driver does not name: the web view's address, the page's form posted as
    // the person would, a row whose label is drawn below its number.

    private static string WebAddress(string page) => Regex.Match(page, @"web: (\S+)").Groups[1].Value;

    private static async Task<(HttpStatusCode Status, string Landing)> Post(string url, string form)
    {
        var response = await Web.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));
        return (response.StatusCode, response.Headers.Location is Uri to ? new Uri(new Uri(url), to).ToString() : null);
    }

    private async Task<string> TapText(string text)
    {
        await _app.Show();
        await _app.Ui.Invoke(() =>
        {
            var lines = _screen.Render().Split('\n');
            int at = Array.FindIndex(lines, l => l.Trim() == text || Numbered.IsMatch(l) && l.TrimEnd().EndsWith(" " + text));
            Assert.True(at >= 0, $"no '{text}' on the page");
            var number = Enumerable.Range(0, at + 1).Reverse().Select(i => Numbered.Match(lines[i])).First(m => m.Success);
            _screen.Tap(int.Parse(number.Groups[1].Value));
            return true;
        });
        return await _app.Show();
    }

    private async Task TypeAfter(string label, string text)
    {
        await _app.Show();
        await _app.Ui.Invoke(() =>
        {
            var lines = _screen.Render().Split('\n');
            int at = Array.FindIndex(lines, l => l.Trim() == label);
            var entry = lines.Skip(at + 1).Select(l => Numbered.Match(l)).First(m => m.Success);
            _screen.Type(int.Parse(entry.Groups[1].Value), text);
            return true;
        });
    }

    private async Task<bool> Gone(string text)
    {
        for (int i = 0; i < 50; i++)
        {
            if (!(await _app.Show()).Contains(text))
                return true;
            await Task.Delay(200);
        }
        return false;
    }
}
