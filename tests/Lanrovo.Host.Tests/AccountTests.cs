/*
 * Each test drives the phone app through the Driver and Screen objects and reads back the screen
 * text that their calls return. The test body runs with the app pointed at this class's own API
 * server, and Dispose puts it back on the fixture's server. Members and two-factor enrolment are
 * set up by direct signed calls to that server through Api, not through the app. Codes and
 * temporary passwords are read from the server's console by Texted, counting only lines printed
 * after a mark taken just before the action that sends them. TapAt, TapAfter and TypeAt find the
 * numbered element to act on in the rendered screen text.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Lanrovo.Mobile;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;

namespace Lanrovo.Host.Tests;

/// <summary>
/// Sign-in, registration, two-factor authentication and the account pages. These jobs
/// need the codes and passwords the server texts to its console, so the app talks to a server of
/// this class whose console is read (Texted); each test puts the app back on the shared one.
/// Each test makes its own member and leaves the app signed out.
/// </summary>
[Collection("Phone")]
public class AccountTests : IDisposable
{
    /// <summary>
    /// The password that NewMember and Register give every member; SignIn uses it unless told
    /// otherwise.
    /// </summary>
    private const string Pw = "Passw0rd1";
    private static readonly HttpClient Http = new();
    /// <summary>
    /// Post needs the redirect's Location header itself, so this client does not follow redirects.
    /// </summary>
    private static readonly HttpClient NoRedirects = new(new HttpClientHandler { AllowAutoRedirect = false });
    /// <summary>
    /// Static and lazy, so one server process starts with the first test of the class and serves
    /// every later one. If its start times out, Lazy keeps that exception and each later test gets
    /// it too.
    /// </summary>
    private static readonly Lazy<TextingServer> Server = new(() => new TextingServer());
    private readonly PhoneFixture _phone;
    private readonly Driver _app;
    private readonly Screen _screen;

    public AccountTests(PhoneFixture phone)
    {
        _phone = phone;
        _app = phone.App;
        _screen = new Screen(phone.Phone);
        // Points the app at the texting server before any test step runs.
        UseServer(Server.Value.Address);
    }

    public void Dispose()
    {
        // Signs out on the UI thread and blocks until done, while the app still points at this
        // class's server, then switches it back.
        _app.Ui.Invoke(() => { if (Account.Instance.IsLoggedIn) Account.Instance.Logout(true); return true; }).Wait();
        UseServer(_phone.Server.Address);
    }

    /// <summary>
    /// Id and Token come from the server's Createv2 reply and are used for the Api checks; Email is
    /// swapped with `with` once a test changes it in the app.
    /// </summary>
    private record Member(string Email, int Id, string Token);

    [Fact]
    public async Task RegistersAndRefusesABadEmailOrAWeakPassword()
    {
        // An address with no @ and a five-character password: both messages must show on the page
        // together, and no alert is raised.
        var refused = await Register("ann.example.com", "short");
        Assert.Contains("Invalid Email", refused);
        Assert.Contains("Password must be at least 8 characters", refused);
        Assert.DoesNotContain("!! alert", refused);

        string email = NewEmail();
        await Register(email, Pw);
        await _app.WaitFor("Your account was successfully created.");
        await _app.Tap("Explore Movie Rewards");
        Assert.Contains("#SignOut", await _app.Home(4));
        Assert.Equal(email, await _app.Ui.Invoke(() => Account.Instance.Customer.Email));

        // Register first signs the new member out through OpenSignIn, so the same address is
        // offered again and the server refuses it.
        await Register(email, Pw);
        await Alert("An account with this email address already exists");
    }

    [Fact]
    public async Task SignsInRefusesAWrongPasswordAndSignsOut()
    {
        var m = await NewMember();
        await OpenSignIn();
        await _app.Type("emailAddressEntry", m.Email);
        await _app.Type("passwordEntry", "Wrong1234");
        await _app.Tap("button: Sign In");
        await Alert("Invalid user name or password.");
        await _app.Answer("ok");
        await _app.Type("passwordEntry", Pw);
        await _app.Tap("button: Sign In");
        Assert.Contains("#YourAccount", await _app.WaitFor("#SignOut"));

        var signedOut = await _app.Tap("SignOut");
        Assert.Contains("#SignIn", signedOut);
        Assert.False(await _app.Ui.Invoke(() => Account.Instance.IsLoggedIn));
    }

    [Fact]
    public async Task FiveWrongPasswordsLockTheAccount()
    {
        var m = await NewMember();
        await OpenSignIn();
        await _app.Type("emailAddressEntry", m.Email);
        // Passes 1 to 4 give the wrong-password alert and pass 5 the lock alert. The right
        // password at the end is still refused.
        for (int i = 1; i <= 5; i++)
        {
            await _app.Type("passwordEntry", "Wrong1234");
            await _app.Tap("button: Sign In");
            await Alert(i < 5 ? "Invalid user name or password." : "Your account is locked");
            await _app.Answer("ok");
        }
        await _app.Type("passwordEntry", Pw);
        await _app.Tap("button: Sign In");
        await Alert("Your account is locked");
    }

    [Fact]
    public async Task ForgotPasswordTextsATemporaryOneThatSignsIn()
    {
        var m = await NewMember();
        await OpenSignIn();
        await _app.Type("emailAddressEntry", m.Email);
        await TapAt("Forgot your password?");
        // Clears the email field to get the required-field message before the real send.
        await TypeAt("Email Address", "");
        Assert.Contains("Must enter Email Address.", await _app.Tap("button: Send"));

        await TypeAt("Email Address", m.Email);
        // Taken before Send, so Texted only looks at console lines printed by this request.
        int mark = Server.Value.Lines.Count;
        await _app.Tap("button: Send");
        Assert.Contains(m.Email, await _app.WaitFor("Check Your Email to Continue"));
        string temporary = await Texted($@"temporary password for {Regex.Escape(m.Email)}: (\S+)", mark);
        // Two steps back land on the sign-in page. The email typed earlier is still in its entry,
        // so only the password is typed.
        await _app.Back();
        await _app.Back();
        await _app.Type("passwordEntry", temporary);
        await _app.Tap("button: Sign In");
        await _app.WaitFor("#SignOut");
    }

    [Fact]
    public async Task SigningOutClosesTheAccountPages()
    {
        await SignIn(await NewMember());
        await _app.Tap("YourAccount");
        await TapAt("Personal Information");
        await TapAt("Ann Lee");
        await _app.WaitFor("SaveProfileButton");

        // The app signs out this way when its session cannot be renewed.
        await _app.Ui.Invoke(() => { Account.Instance.Logout(false); return true; });
        Assert.Contains("(MorePage)", await _app.WaitFor("#SignIn"));
        // After the forced sign-out, one page is left on the navigation stack and no modal page is
        // open.
        Assert.Equal((1, 0), await _app.Ui.Invoke(() => (_phone.Phone.Window.Page.Navigation.NavigationStack.Count, _phone.Phone.Window.Page.Navigation.ModalStack.Count)));
    }

    [Fact]
    public async Task EnrolsInTwoFactorBySmsAndRefusesAWrongCode()
    {
        var m = await NewMember();
        await SignIn(m);
        await OpenAccountRow("Two-Factor Authentication");
        await _app.Tap("switch: off");
        await _app.Tap("Set up your phone number");
        // Five digits fail the 10-digit check, and the check is made on the page without a call to
        // the server.
        await TypeAt("Phone Number", "12345");
        Assert.Contains("Please enter a valid 10-digit phone number", await _app.Tap("SavePhoneButton"));

        int mark = Server.Value.Lines.Count;
        await TypeAt("Phone Number", "(312) 555-0142");
        await _app.Tap("SavePhoneButton");
        await _app.WaitFor("device ending in ****-0142");
        // The code is texted to the digits only, with the formatting typed in the entry stripped.
        string code = await Texted($@"\({Regex.Escape(m.Email)}\) by SMS to 3125550142: (\d+)", mark);
        // A wrong code leaves four more attempts, so five tries are allowed in all (compare the
        // lockout test).
        await TypeAt("Enter your two-factor", "000000");
        await _app.Tap("Verify and Enable 2FA");
        await Alert("You have 4 more attempt(s)");
        await _app.Answer("ok");
        await TypeAt("Enter your two-factor", code);
        await _app.Tap("Verify and Enable 2FA");
        await _app.WaitFor("Your Device has Been Verified");
        await _app.Tap("DoneButton");

        await OpenAccountRow("Two-Factor Authentication");
        Assert.Contains("switch: on", await _app.Show());
        await TapAt("Manage Approved Devices");
        await _app.WaitFor("Host phone");
    }

    [Fact]
    public async Task RemovingDevicesReloadsTheListAndRemovingThisOneSignsOut()
    {
        // The phone number is needed so Enrol can text codes to it. Each test uses its own number,
        // so the masked suffix it taps is its own.
        var m = await NewMember("3125550143");
        // Verifying the app's own DeviceId lets SignIn pass straight to the signed-in page, and a
        // second device gives the list something else to remove.
        await Enrol(m, ("tablet-1", "Tablet"), (await _app.Ui.Invoke(() => MobileApp.Instance.DeviceId), "Host phone"));
        await SignIn(m);
        await OpenAccountRow("Two-Factor Authentication");
        await TapAt("Manage Approved Devices");
        await _app.WaitFor("Tablet");

        await TapAfter("Tablet");
        // Removal reloads the list, so this polls until the removed row is gone.
        await Until(async () => !(await _app.Show()).Contains("Tablet"));
        Assert.Contains("Host phone", await _app.Show());

        // Removing the device the app runs on signs the member out and leaves one page on the
        // stack.
        await TapAfter("Host phone");
        Assert.Contains("(MorePage)", await _app.WaitFor("#SignIn"));
        Assert.Equal(1, await _app.Ui.Invoke(() => _phone.Phone.Window.Page.Navigation.NavigationStack.Count));
    }

    [Fact]
    public async Task DisablesTwoFactorAfterACode()
    {
        var m = await NewMember("3125550144");
        await Enrol(m, (await _app.Ui.Invoke(() => MobileApp.Instance.DeviceId), "Host phone"));
        await SignIn(m);
        await OpenAccountRow("Two-Factor Authentication");
        await _app.Tap("switch: on");
        int mark = Server.Value.Lines.Count;
        // Tapping the masked number asks the server to text a code, so the mark is taken just
        // before it.
        await _app.Tap("****-0144");
        string code = await Texted($@"\({Regex.Escape(m.Email)}\) by SMS to 3125550144: (\d+)", mark);
        await TypeAt("Enter your two-factor", code);
        await _app.Tap("Verify 2FA");
        await _app.WaitFor("Two-factor authentication disabled");
        await _app.Tap("DoneButton");
        Assert.Contains("switch: off", await _app.WaitFor("(MFAManageEnrollmentPage)"));
        // Confirms on the server, through the member's token, that enrolment is off.
        Assert.False((await Api("GET", $"Base/Customer/Details/{m.Id}", token: m.Token)).GetProperty("MFAEnrolled").GetBoolean());
    }

    [Fact]
    public async Task AnUnverifiedDeviceLocksAfterFiveWrongCodesAndLeavingSignsOut()
    {
        var m = await NewMember("3125550145");
        // Enrols with no devices, so the app's device is unverified and SignIn stops on the
        // verification page.
        await Enrol(m);
        await SignIn(m, verified: false);
        await _app.Tap("****-0145");
        // left counts 4 down to 0: the first four wrong codes report the attempts remaining, and
        // the fifth locks for 15 minutes.
        for (int left = 4; left >= 0; left--)
        {
            await TypeAt("Enter your two-factor", "000000");
            await _app.Tap("Verify Device");
            await Alert(left > 0 ? $"You have {left} more attempt(s)" : "locked out for 15 minutes");
            await _app.Answer("ok");
        }
        await _app.Tap("toolbar: Close");
        // Closing the verification page signs out; this polls until the app reports it.
        await Until(async () => !await _app.Ui.Invoke(() => Account.Instance.IsLoggedIn));
    }

    [Fact]
    public async Task TheDashboardShowsTheMembersNameAndPoints()
    {
        await SignIn(await NewMember());
        var account = await _app.Tap("YourAccount");
        Assert.Contains("Ann Lee", account);
        Assert.Contains("Movie Rewards Member", account);
        await TapAfter("Member ID");
        // Polls until a line ending in 100 is followed by a Points line.
        await Until(async () => Regex.IsMatch(await _app.Show(), @"\s100\n\s*Points"));
    }

    [Fact]
    public async Task ChangesPersonalInformationAndRefusesABadZip()
    {
        var m = await NewMember();
        await SignIn(m);
        await OpenAccountRow("Personal Information");
        await TapAt("Ann Lee");
        await _app.WaitFor("SaveProfileButton");
        // Three digits fail the 5-digit ZIP check on the page.
        await TypeAt("ZIP Code", "606");
        Assert.Contains("Please enter a valid 5-digit ZIP code.", await _app.Tap("SaveProfileButton"));

        await TypeAt("ZIP Code", "60614");
        await TypeAt("Phone Number", "312-555-0146");
        await TypeAt("First Name", "Anna");
        // Typed as "Female", the gender reaches the server as 2 (checked below).
        await TypeAt("Gender", "Female");
        await TypeAt("Birthday", "1990-05-17");
        await _app.Tap("SaveProfileButton");
        var info = await _app.WaitFor("Anna Lee");
        Assert.Contains("3125550146\n60614", info);
        var details = await Api("GET", $"Base/Customer/Details/{m.Id}", token: m.Token);
        Assert.Equal(2, details.GetProperty("Gender").GetInt32());
        // Only the month and day are kept (in the year 1904).
        Assert.StartsWith("1904-05-17", details.GetProperty("BirthDate").GetString());
    }

    [Fact]
    public async Task ChangesTheEmailAfterRefusingAMismatchAndAWrongPassword()
    {
        var m = await NewMember();
        // A second member's address, used to make the server refuse an address that is already
        // taken.
        string taken = (await NewMember()).Email, email = NewEmail();
        await SignIn(m);
        await OpenAccountRow("Personal Information");
        await TapAt(m.Email);
        await TypeAt("Email Address", email);
        // Only the confirmation differs, by a leading x, so the mismatch message is the only
        // complaint.
        await TypeAt("Confirm Email Address", "x" + email);
        await TypeAt("Password", Pw);
        Assert.Contains("New Email & Email Confirmation do not match.", await _app.Tap("button: Save"));

        await TypeAt("Confirm Email Address", email);
        await TypeAt("Password", "Wrong1234");
        await _app.Tap("button: Save");
        await Alert("Invalid password provided.");
        await _app.Answer("ok");

        await TypeAt("Email Address", taken);
        await TypeAt("Confirm Email Address", taken);
        await TypeAt("Password", Pw);
        await _app.Tap("button: Save");
        await Alert("already exists");
        await _app.Answer("ok");

        await TypeAt("Email Address", email);
        await TypeAt("Confirm Email Address", email);
        // The password entry still holds Pw from the previous try, so only the two email fields
        // are typed.
        await _app.Tap("button: Save");
        Assert.Contains("(PersonalInformationPage)", await _app.WaitFor(email));
        // Signing in with the new address proves the change reached the server.
        await SignIn(m with { Email = email });
    }

    [Fact]
    public async Task ChangesThePasswordAfterRefusingAWeakOneAndAWrongCurrentOne()
    {
        var m = await NewMember();
        await SignIn(m);
        await OpenAccountRow("Personal Information");
        await TapAt("Change Password");
        await TypeAt("Current Password", Pw);
        // Refused on the page, before the current password is ever checked.
        await TypeAt("New Password", "password");
        Assert.Contains("Password must be at least 8 characters", await _app.Tap("button: Save"));

        await TypeAt("Current Password", "Wrong1234");
        await TypeAt("New Password", "Better456");
        await _app.Tap("button: Save");
        await Alert("Invalid password provided.");
        await _app.Answer("ok");
        await TypeAt("Current Password", Pw);
        await _app.Tap("button: Save");
        await _app.WaitFor("(PersonalInformationPage)");
        // The new password must work for a fresh sign-in.
        await SignIn(m, password: "Better456");
    }

    [Fact]
    public async Task AfterAPasswordChangeMistypedPasswordsDoNotLockTheAccount()
    {
        // A refused password makes the app renew its session (every other time) from the saved
        // credentials; were the old password still saved, each renewal would be a failed sign-in,
        // and five lock the account.
        var m = await NewMember();
        await SignIn(m);
        await OpenAccountRow("Personal Information");
        await TapAt("Change Password");
        await TypeAt("Current Password", Pw);
        await TypeAt("New Password", "Better456");
        await _app.Tap("button: Save");
        await TapAt("Change Password");
        await TypeAt("Current Password", "Wrong1234");
        await TypeAt("New Password", "Better789");
        // Nine refusals make four or five renewals; with a stale password the fifth would lock the
        // account. The sign-in with Better456 afterwards proves it did not.
        for (int i = 0; i < 9; i++)
        {
            await _app.Tap("button: Save");
            await Alert("Invalid password provided.");
            await _app.Answer("ok");
        }
        await _app.Tap("button: Cancel");
        await SignIn(m, password: "Better456");
    }

    [Fact]
    public async Task ChangesTheShippingAddressAfterRefusingAMissingStateAndABadZip()
    {
        await SignIn(await NewMember());
        await OpenAccountRow("Personal Information");
        await TapAt("Shipping Address");
        await TypeAt("Name", "Ann Lee");
        await TypeAt("Address Line 1", "100 E Randolph St");
        await TypeAt("City", "Chicago");
        // No state and a four-digit ZIP: one alert carries both messages, checked by Alert and by
        // the Contains around it.
        await TypeAt("ZIP Code", "6061");
        await _app.Tap("button: Save");
        Assert.Contains("valid 5-digit ZIP", await Alert("Please choose a state."));
        await _app.Answer("ok");

        await TypeAt("State", "IL");
        await TypeAt("ZIP Code", "60601");
        await _app.Tap("button: Save");
        Assert.Contains("100 E Randolph St", await _app.WaitFor("Chicago, IL 60601"));
    }

    [Fact]
    public async Task ChangesTheEmailSubscription()
    {
        var m = await NewMember();
        await SignIn(m);
        await OpenAccountRow("Email Subscriptions");
        await TapAt("Yes");
        await _app.Tap("button: Save");
        await _app.WaitFor("(YourAccountPage)");
        // Reads the subscription flag back from the server after each save.
        Assert.True((await Api("GET", $"Base/Customer/IsEmailSubscriber/{m.Id}", token: m.Token)).GetBoolean());

        await TapAt("Email Subscriptions");
        await TapAt("No");
        await _app.Tap("button: Save");
        await _app.WaitFor("(YourAccountPage)");
        Assert.False((await Api("GET", $"Base/Customer/IsEmailSubscriber/{m.Id}", token: m.Token)).GetBoolean());
    }

    [Fact]
    public async Task SavesAndDeletesTheDefaultCardAndRefusesABadOne()
    {
        var m = await NewMember();
        await SignIn(m);
        await OpenAccountRow("Saved Payment Methods");
        await TapAt("Add a payment method");
        // Next year, so this expiry is always in the future.
        string year = (DateTime.Today.Year + 1).ToString();
        // Typed key by key, the brand is known at the fourth digit.
        await TypeAt("Card Number", "4111");
        // Fifteen digits: the number is refused when saving.
        await TypeAt("Card Number", "411111111111111");
        await TypeAt("Exp Month", "12");
        await TypeAt("Exp Year", year);
        await TypeAt("Billing ZIP Code", "60601");
        await TypeAt("Card Security Code", "123");
        Assert.Contains("Credit card number invalid", await _app.Tap("button: Save"));

        // Month 01 of this year has passed unless it is January. Only then is the alert shown and
        // the year moved on.
        await TypeAt("Exp Year", DateTime.Today.Year.ToString());
        await TypeAt("Exp Month", "01");
        await TypeAt("Card Number", "4111111111111111");
        await _app.Tap("button: Save");
        if (DateTime.Today.Month > 1)
        {
            await Alert("Choose an expiration month and year that have not passed.");
            await _app.Answer("ok");
            await TypeAt("Exp Year", year);
            await _app.Tap("button: Save");
        }
        // The row is spaced for the card's own brand (and, once it is deleted, not at all).
        await _app.WaitFor("**** **** **** 1111");
        Assert.Equal(JsonValueKind.Object, (await Api("GET", $"Base/Customer/GetPaymentMethod/{m.Id}", token: m.Token)).ValueKind);

        // The stand-in reads the card the app encrypted with the settings' key.
        await TapAt("**** 1111");
        // The reopened card shows its billing ZIP and month 01, so the stored card was read back.
        Assert.Contains("entry (): 60601", await _app.WaitFor("picker: 01 of"));
        await _app.Tap("Delete Card");
        await _app.WaitFor("Add a payment method");
        await TapAt("Add a payment method");
        // With no card left, Delete Card on the empty form raises an alert.
        await _app.Tap("Delete Card");
        await Alert("There is no saved card to delete.");
    }

    // A seat for unreserved seating, a refund to store credit as the app reads it.
    [Fact]
    public async Task AnUnreservedSeatIsGeneralAdmissionAndItsRefundGoesToStoreCredit()
    {
        // The checkout and refund pages are on the server the app's settings name.
        UseServer(_phone.Server.Address);
        string email = NewEmail();
        await Register(email, Pw);
        await _app.WaitFor("Your account was successfully created.");
        await _app.Tap("Explore Movie Rewards");
        await _app.Home(1);
        await _app.Tap("button: Rocket Raccoons");
        // Waits for whichever comes first. If the app asks for a ZIP code, it searches near 60601
        // before the theatre list.
        if ((await _app.WaitFor("NearbyZipCode", "Showtimes Near")).Contains("NearbyZipCode"))
        {
            await _app.Type("NearbyZipCode", "60601");
            await _app.Tap("NearbySearchByZipCode");
        }
        await _app.WaitFor("Lanrovo Oak Park 8");
        await _app.Tap(Driver.DateTab(1));
        await _app.TapNear("4:30", false, "Lanrovo Oak Park 8");
        // Sends the purchase form straight to the page's web address and shows the app where the
        // redirect leads.
        await _app.Browse("web:", await Post(await _app.WaitFor("(BuyTicketsPurchasePage)"), $"email={Uri.EscapeDataString(email)}&q111=1&card=4111111111111111"));
        Assert.Contains("General Admission", await _app.WaitFor("(BuyTicketsConfirmationPage)"));

        await _app.Home(4);
        await _app.Tap("Purchases");
        await TapAt("Rocket Raccoons");
        // Asks for the refund as store credit through the refund page's form, and follows its
        // redirect the same way.
        await _app.Browse("web:", await Post(await _app.Tap("RefundButton"), "to=credit"));
        await _app.WaitFor("was added to your store credit");
        string details = await _app.Tap("DetailsButton");
        Assert.Contains("Store Credit", details);
        // The refund's own payments (after the purchase's card): no card number.
        Assert.DoesNotContain("...", details[details.LastIndexOf("Payments")..]);
        // The refund's own fees: no upgrades to show, its online fee with the amount.
        Assert.DoesNotContain("Premium Upgrades", details);
        // The refund's online ticket fee is listed as $1.50.
        Assert.Matches(@"Online Ticket Fees\s+\$1\.50", details);
    }

    // An unknown gift card number is refused in the stand-in's words.
    [Fact]
    public async Task AnUnknownGiftCardNumberIsRefusedWithTheServersMessage()
    {
        await SignIn(await NewMember());
        await _app.Home(4);
        await _app.Tap("GiftCards");
        await TypeAt("Name Your Card", "Lost card");
        await TypeAt("Card Number", "6006490000009999");
        await _app.Tap("Save");
        await Alert("That gift card number was not found.");
    }

    [Fact]
    public async Task DeletesTheAccount()
    {
        var m = await NewMember();
        await SignIn(m);
        await OpenAccountRow("Personal Information");
        await TapAt("Delete Account");
        await _app.Tap("Send Delete Verification");
        await _app.WaitFor("Follow the link in the email");
        await TapAfter("Account deleted");
        // Deleting the account signs out and returns to the More page.
        Assert.Contains("(MorePage)", await _app.WaitFor("#SignIn"));

        await OpenSignIn();
        await _app.Type("emailAddressEntry", m.Email);
        await _app.Type("passwordEntry", Pw);
        await _app.Tap("button: Sign In");
        // A deleted member's sign-in is refused like a wrong password.
        await Alert("Invalid user name or password.");
    }

    // ---- helpers ----

    private static string NewEmail() => $"acct{Guid.NewGuid():N}"[..16] + "@example.com";

    /// <summary>
    /// Creates the member directly on the server, so a test does not have to register through the
    /// app. phone is optional and needed only where codes are texted by SMS.
    /// </summary>
    private async Task<Member> NewMember(string phone = null)
    {
        string email = NewEmail();
        var session = await Api("POST", "Base/Customer/Createv2", JsonSerializer.Serialize(new
        {
            FirstName = "Ann", LastName = "Lee", Email = email, Password = Pw, PostalCode = "60601", PhoneNumber = phone
        }));
        // Reads Id and Token from the reply's Data object (Api returns only that object).
        return new Member(email, session.GetProperty("Customer").GetProperty("Id").GetInt32(), session.GetProperty("Token").GetString());
    }

    // Turns on two-factor sign-in for the member and verifies the given devices with texted codes.
    private async Task Enrol(Member m, params (string Id, string Name)[] devices)
    {
        // Taken before EnrollMFA so that the first device's code is found, not an older one.
        int mark = Server.Value.Lines.Count;
        await Api("PUT", $"Base/Customer/EnrollMFA/{m.Id}", token: m.Token);
        foreach (var (id, name) in devices)
        {
            // Texted returns the first match after mark, so mark is moved on before each further
            // send; otherwise every device would get the first code.
            string code = await Texted($@"\({Regex.Escape(m.Email)}\) by \w+ to \S+: (\d+)", mark);
            await Api("POST", "Base/Customer/VerifyCode", JsonSerializer.Serialize(new { CustomerId = m.Id, Code = code, RememberDevice = true, DeviceId = id, DeviceName = name }), m.Token);
            mark = Server.Value.Lines.Count;
            await Api("GET", $"Base/Customer/SendCodeV2/{m.Id}/0", token: m.Token);
        }
    }

    // A call to the API stand-in, signed as the app's clients sign theirs.
    private static async Task<JsonElement> Api(string method, string resource, string body = "", string token = null)
    {
        // Unix seconds, sent as CMSTIME and also part of the signed text.
        string time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        using var hmac = new HMACSHA256(Array.Empty<byte>());
        var request = new HttpRequestMessage(new HttpMethod(method), $"{Server.Value.Address}/{resource}");
        request.Headers.Add("CMSTIME", time);
        // Signs method, "json", resource, time and body joined by newlines. For a GET the body is
        // empty, so the text ends in a newline; resource has no leading slash, as in the URL.
        request.Headers.Add("CMSSIG", Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(string.Join("\n", method, "json", resource, time, body)))));
        if (token != null)
            request.Headers.Add("CMSTAG", token);
        // The body is signed for every method but sent only with POST and PUT.
        if (method is "POST" or "PUT")
            request.Content = new StringContent(body, Encoding.UTF8, "application/json");
        var response = await Http.SendAsync(request);
        // The status code is not checked. A reply without a Data property makes GetProperty throw.
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data");
    }

    // The first group of the first line matching the pattern that the server printed after line
    // `mark`, once it has printed one.
    private static async Task<string> Texted(string pattern, int mark)
    {
        // Skips the lines already there at mark; the queue is read as it stands at each call.
        string Line() => Server.Value.Lines.Skip(mark).FirstOrDefault(l => Regex.IsMatch(l, pattern));
        await Until(() => Task.FromResult(Line() != null));
        // Each pattern must have one capture group. Emails go through Regex.Escape so that their
        // dots match only dots.
        return Regex.Match(Line(), pattern).Groups[1].Value;
    }

    // Fills the registration form (opened from sign-in) and sends it; the page as it then stands.
    private async Task<string> Register(string email, string password)
    {
        await OpenSignIn();
        await TapAt("Register");
        await TypeAt("First Name", "Ann");
        await TypeAt("Last Name", "Lee");
        await TypeAt("Email Address", email);
        await TypeAt("Password", password);
        await TypeAt("ZIP Code", "60601");
        // Returns the screen text after tapping, so callers can check inline messages.
        return await _app.Tap("RegisterButton");
    }

    private async Task OpenSignIn()
    {
        // Signs out first if a member is signed in, so the Sign In row shows.
        if ((await _app.Home(4)).Contains("#SignOut"))
            await _app.Tap("SignOut");
        await _app.Tap("SignIn");
    }

    // Signs in from the More tab; a device still to verify stops on the verification page.
    private async Task SignIn(Member m, string password = Pw, bool verified = true)
    {
        await OpenSignIn();
        await _app.Type("emailAddressEntry", m.Email);
        await _app.Type("passwordEntry", password);
        await _app.Tap("button: Sign In");
        // A member who still has to verify this device stops on the verification page, not the
        // signed-in page.
        await _app.WaitFor(verified ? "#SignOut" : "(MFAVerifyPage)");
    }

    private async Task<string> OpenAccountRow(string row)
    {
        // Taps Your Account only if it is not already open, since opening it again could change
        // the page the row is looked up on.
        if (!(await _app.Home(4)).Contains("(YourAccountPage)"))
            await _app.Tap("YourAccount");
        return await TapAt(row);
    }

    private async Task<string> Alert(string text)
    {
        // Waits for any alert, then checks its text. The page is returned for further checks, and
        // the alert is left open for the caller to answer.
        var page = await _app.WaitFor("!! alert:");
        Assert.Contains(text, page);
        return page;
    }

    // Taps the numbered element on (or nearest above) the first line holding the text.
    private Task<string> TapAt(string text) => Act(text, lines => lines.Take(Array.FindIndex(lines, l => l.Contains(text)) + 1).Reverse(), n => _screen.Tap(n));

    // Taps the first numbered element after the line holding the text.
    private Task<string> TapAfter(string text) => Act(text, lines => lines.Skip(Array.FindIndex(lines, l => l.Contains(text)) + 1), n => _screen.Tap(n));

    // Types into the first entry or picker after the label (a line that is just the label, or
    // starts with it).
    private Task<string> TypeAt(string label, string text) => Act(label,
        lines => lines.Skip(Array.FindIndex(lines, l => l.Trim() == label || l.Trim().StartsWith(label)) + 1)
            .Where(l => Regex.IsMatch(l, @"\] (#\S+ )?(entry|picker|date)")), n => _screen.Type(n, text));

    /// <summary>
    /// Waits for the text first, then renders and acts in a single UI-thread call, so the screen
    /// cannot change between finding the element number and using it.
    /// </summary>
    private async Task<string> Act(string text, Func<string[], IEnumerable<string>> candidates, Action<int> act)
    {
        await _app.WaitFor(text);
        await _app.Ui.Invoke(() =>
        {
            var lines = _screen.Render().Split('\n');
            // For TapAt("Ann Lee") on lines "[3] entry", "Ann Lee", "[4] button", the candidates
            // are "Ann Lee" then "[3] entry", so element 3 is tapped unless the "Ann Lee" line
            // carries a number of its own.
            var target = candidates(lines).Select(l => Regex.Match(l, @"\[(\d+)\]")).FirstOrDefault(x => x.Success);
            // Fails with the whole rendered screen, to show what was there.
            Assert.True(target != null, $"nothing to act on for '{text}':\n{string.Join("\n", lines)}");
            act(int.Parse(target.Groups[1].Value));
            return true;
        });
        return await _app.Show();
    }

    // Posts the form of the page's web view as the person would; the address it then leads to.
    private static async Task<string> Post(string page, string form)
    {
        // The page's web view is shown as a "web: " line holding its address.
        string url = Regex.Match(page, @"web: (\S+)").Groups[1].Value;
        var response = await NoRedirects.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));
        return new Uri(new Uri(url), response.Headers.Location).ToString();
    }

    private static async Task Until(Func<Task<bool>> done)
    {
        // Up to 75 checks 200 ms apart, about 15 seconds. A last check then fails the test with
        // "timed out".
        for (int i = 0; i < 75 && !await done(); i++)
            await Task.Delay(200);
        Assert.True(await done(), "timed out");
    }

    private void UseServer(string address) => _app.Ui.Invoke(() =>
    {
        // Sets both the client's global address and the environment variable, on the UI thread,
        // and blocks until done.
        HttpServiceClient.GlobalServiceAddress = address;
        Environment.SetEnvironmentVariable("LANROVO_SERVICE_URL", address);
        return true;
    }).Wait();

    /// <summary>
    /// The API server stand-in started for this class, its console kept line by line.
    /// </summary>
    private sealed class TextingServer
    {
        /// <summary>
        /// The output handler adds lines on another thread while tests read them, so the queue is a
        /// concurrent one.
        /// </summary>
        public ConcurrentQueue<string> Lines { get; } = new();
        public string Address { get; }

        public TextingServer()
        {
            var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
            // From .../tests/Lanrovo.Host.Tests/bin/Debug/net10.0, five parents up is the
            // repository root, and Parent.Name ("Debug") picks the server build of the same
            // configuration.
            string server = Path.Combine(output.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "ApiServer", "bin", output.Parent.Name, "net10.0", "Lanrovo.ApiServer.dll");
            // Port 0, so the address is read from the server's console, not set here.
            var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" --port 0") { RedirectStandardOutput = true, UseShellExecute = false });
            // Kills the server and its child processes when the test run exits.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => process.Kill(true);
            var listening = new TaskCompletionSource<string>();
            process.OutputDataReceived += (s, e) =>
            {
                // A null line marks the end of the output.
                if (e.Data == null)
                    return;
                Lines.Enqueue(e.Data);
                // The first "listening on" line gives the address; TrySetResult ignores any later
                // one.
                if (Regex.Match(e.Data, @"listening on (http://127\.0\.0\.1:\d+)") is { Success: true } match)
                    listening.TrySetResult(match.Groups[1].Value);
            };
            // Reading starts only after the handler is attached, so no line is missed.
            process.BeginOutputReadLine();
            // Blocks the first test for up to 30 seconds, then throws.
            Address = listening.Task.Wait(TimeSpan.FromSeconds(30)) ? listening.Task.Result : throw new TimeoutException("the API server did not start");
        }
    }
}
