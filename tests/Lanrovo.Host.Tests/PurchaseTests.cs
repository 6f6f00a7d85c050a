using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Lanrovo.Mobile;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Storage;
using Plugin.Maui.CalendarStore;

namespace Lanrovo.Host.Tests;

/// <summary>
/// Buying: tickets for a showtime on the checkout web page and their confirmation with
/// its QR code, calendar entry, texted tickets and barcode page; food for the show (a guest's kept
/// on the phone); past orders, a refund and a change of seats; gift cards and the gift
/// card shop. Tickets are bought for tomorrow's 7:00 PM show of The Long Harbor at Lanrovo
/// Lakeshore 14, so that the show has not started whenever the tests run. Tests that sign in
/// register their own customer and sign out.
/// </summary>
[Collection("Phone")]
public class PurchaseTests
{
    private static readonly HttpClient Web = new(new HttpClientHandler { AllowAutoRedirect = false });
    private static readonly Regex Numbered = new(@"^\s*\[(\d+)\]");
    private static int _people;
    private readonly Driver _app;
    private readonly Lanrovo.Host.Phone _phone;
    private readonly Screen _screen;
    private readonly string _server;

    public PurchaseTests(PhoneFixture phone)
    {
        _app = phone.App;
        _phone = phone.Phone;
        _screen = new Screen(phone.Phone);
        _server = phone.Server.Address;
    }

    private static DateTime Tomorrow7 => DateTime.Today.AddDays(1).AddHours(19);

    [Fact]
    public async Task BuysTicketsForAShowtimeAndShowsTheOrderWithItsQrCode()
    {
        string checkout = await OpenCheckout();
        string url = WebAddress(checkout);
        Assert.StartsWith($"{_server}/TicketSeatMap/Mobile?TheaterId=1&LanrovoMovieId=101&Showtime={Tomorrow7:s}&ShowtimeId=", url);

        // No tickets chosen: the page says so on itself and the app stays on it.
        var (status, _) = await Post(url, "email=guest@example.com&q111=0");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Contains("(BuyTicketsPurchasePage)", await _app.Browse("web:", url));

        var (page, cnum) = await Buy(url, "email=guest@example.com&q111=2&q112=1&card=4111111111111111");
        Assert.Matches($@"Confirmation Number\s+{cnum}\s+Order Number\s+{cnum}", page);
        Assert.Contains("#QrCode tappable", page);
        Assert.Contains("3 Tickets", page);
        Assert.Contains("Seats: ", page);
        // Right after buying, the order offers no refund.
        Assert.DoesNotContain("RefundButton", page);

        string details = await _app.Tap("DetailsButton");
        Assert.Contains("(TicketConfirmationDetailPage)", details);
        Assert.Matches($@"{Tomorrow7:MMM d, yyyy} •\s+7:00 PM\s+Auditorium \d+\s+Tax", details);
        Assert.Matches(@"Credit Card\s+\.\.\.1111\s+\$\d+\.\d\d", details);
        await _app.Home();
    }

    /// <summary>
    /// A new Movie Club member pays one of two tickets with the membership's credit: the
    /// confirmation shows the year's progress toward Movie Club Platinum, and Transaction Details
    /// the credit's saving.
    /// </summary>
    [Fact]
    public async Task AMovieClubMemberPaysATicketWithACreditAndSeesTheTierProgressAndTheSaving()
    {
        await Register();
        try
        {
            await _app.Home(3);
            await _app.WaitFor("Join Today");
            var (_, joined) = await Post(WebAddress(await _app.Tap("Join Today")), "plan=1&card=4111111111111111");
            await _app.Browse("web:", joined);
            await _app.WaitFor("Welcome to Movie Club!");

            // The credit saves the price of one Adult ticket, which depends on the show's day.
            string url = WebAddress(await OpenCheckout());
            string adult = Regex.Match(await Web.GetStringAsync(url), @"Adult \((\$\d+\.\d\d)\)").Groups[1].Value;
            Assert.StartsWith("$", adult);
            var (page, _) = await Buy(url, "email=member@example.com&q111=2&credit=1&card=4111111111111111");
            Assert.Contains("Your progress to Movie Club Platinum", page);
            Assert.Contains("28 more tickets or 19 more visits this year to reach Movie Club Platinum.", page);
            Assert.Contains("#LearnMoreButton", page);

            string details = await _app.Tap("DetailsButton");
            Assert.Matches(@"Movie Club Savings\s+Redeemed using Movie Club credit\s+" + Regex.Escape(adult) + @"\s", details);
            Assert.Matches(@"Movie Club Credit\s+1\s", details);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task AGuestsOrderOpensItsBarcodePageAndIsListedWithTheUpcomingTickets()
    {
        var (_, cnum) = await Buy(WebAddress(await OpenCheckout()), "email=guest@example.com&q111=1&card=4111111111111111");

        string scan = await _app.Tap("QrCode");
        Assert.Contains("(TicketBarcodeScanPage)", scan);
        Assert.Contains(cnum, scan);

        await OpenUpcomingTickets();
        await TapOrder(cnum);
        await _app.WaitFor(cnum);

        // Signing in on the list reloads it: the phone's order is listed once, not again beside
        // the rows of the guest's list.
        await _app.Back();
        await _app.Tap("SignIn");
        await _app.Type("emailAddressEntry", "tester@mail.example");
        await _app.Type("passwordEntry", "secret123");
        await _app.Tap("button: Sign In");
        try
        {
            await _app.WaitFor("Tickets & Orders");
            Assert.Equal(1, await _app.Ui.Invoke(() =>
            {
                _screen.Render();
                return _screen.Targets.Count(t => t.BindingContext is TransactionViewModel vm && vm.ConfirmationNumber.ToString() == cnum && t is not Button);
            }));
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task AGuestsFoodOrderIsKeptOnThePhoneListedWithTheUpcomingTicketsAndOpensItsBarcodePage()
    {
        var (_, tickets) = await Buy(WebAddress(await OpenCheckout()), "email=guest@example.com&q111=1&card=4111111111111111");
        await OpenUpcomingTickets();
        await TapOrder(tickets, food: true);
        var (_, landing) = await Post(WebAddress(await _app.WaitFor("(BuyConcessionsPurchasePage)")), "email=guest@example.com&c201=1&c203=2&fulfillment=1&card=4111111111111111");
        await _app.Browse("web:", landing);
        await _app.WaitFor("Your food and drink order is confirmed");

        // The list still open under the order lists it.
        await _app.Back();
        await _app.WaitFor("1 Large Popcorn, 2 Nachos");
        string cnum = Regex.Match(landing, @"cnum=(\d+)").Groups[1].Value;
        await TapOrder(cnum);
        await _app.WaitFor("Your food and drink order is confirmed");
        await _app.Tap("tappable VerticalStackLayout");
        string scan = await _app.WaitFor("(TicketBarcodeScanPage)");
        Assert.Contains("1 Large Popcorn, 2 Nachos", scan);
        Assert.Contains("Delivery To Seat", scan);
        Assert.Contains("Delivery to your seat", scan);
        Assert.Contains(" at 6:45 PM", scan);

        // Home's row of the order, shown on the day of the show, opens the barcodes through the
        // dashboard: a guest's start with no member card.
        await _app.Home();
        await _app.Ui.Invoke(() => ServiceHelper.GetService<AccountDashboardViewModel>().ShowSIATBarCodeCommand.ExecuteAsync(
            Account.Instance.GetLocalConcessionsConfirmations(true).ToConcessionMiniViewModels(DateTime.Now, Tomorrow7).Single(o => o.Confirmation.ToString() == cnum)));
        await _app.WaitFor("1 Large Popcorn, 2 Nachos");
        Assert.DoesNotContain("Movie Rewards Member", await _app.Show());
        await _app.Home();
    }

    [Fact]
    public async Task AddsTheShowToACalendar()
    {
        var (_, cnum) = await Buy(WebAddress(await OpenCheckout()), "email=guest@example.com&q111=1&card=4111111111111111");

        string choose = await _app.Tap("AddToCalendar");
        if (choose.Contains("(SelectCalendarPage)"))
        {
            await _app.Tap("CheckBox");
            await _app.Tap("Select Calendar");
        }
        else
        {
            await _app.Tap("Save to Calendar");
        }
        await _app.WaitFor("Added to your calendar");

        var calendars = await CalendarStore.Default.GetCalendars();
        var events = new List<CalendarEvent>();
        foreach (var calendar in calendars)
            events.AddRange(await CalendarStore.Default.GetEvents(calendar.Id, Tomorrow7.AddMinutes(-1), Tomorrow7.AddHours(3)));
        Assert.Contains(events, e => e.Title == "The Long Harbor" && e.StartDate == Tomorrow7 && e.Location.StartsWith("Lanrovo Lakeshore 14, 100 E Randolph St"));
        // The phone forgets the chosen calendar again, so the next purchase asks for one.
        Preferences.Default.Remove(nameof(Settings.CalendarExternalID));
        await _app.Home();
    }

    [Fact]
    public async Task TextsTheTicketsToAMobileNumberOnlyWhenItIsValid()
    {
        await Buy(WebAddress(await OpenCheckout()), "email=guest@example.com&q113=1&card=4111111111111111");
        await _app.Tap("TextMyTicketsButton");
        await _app.WaitFor("PhoneNumberEntry");

        await _app.Type("PhoneNumberEntry", "12345");
        await _app.Tap("SendTicketsButton");
        await Task.Delay(1000);
        Assert.Contains("(TextMyTicketsPopupPage)", await _app.Show());

        await _app.Type("PhoneNumberEntry", "(312) 555-0142");
        await _app.Tap("SendTicketsButton");
        await _app.WaitFor("Text Message Sent");
        await _app.Home();
    }

    [Fact]
    public async Task BuysFoodForTheShowAndShowsThatOrder()
    {
        await Register();
        try
        {
            var (page, tickets) = await Buy(WebAddress(await OpenCheckout()), "email=buyer@example.com&q111=1&card=4111111111111111");
            // A customer who isn't in Movie Club has no progress toward Movie Club Platinum.
            Assert.DoesNotContain("Movie Club Platinum", page);
            await OpenOrders();
            await TapOrder(tickets, food: true);
            string url = WebAddress(await _app.WaitFor("(BuyConcessionsPurchasePage)"));
            Assert.Contains("ShowtimeId=", url);

            // Nothing chosen: the page says so on itself and the app stays on it.
            var (status, _) = await Post(url, "email=buyer@example.com&fulfillment=3");
            Assert.Equal(HttpStatusCode.BadRequest, status);
            Assert.Contains("(BuyConcessionsPurchasePage)", await _app.Browse("web:", url));

            var (_, landing) = await Post(url, "email=buyer@example.com&c201=1&c202=2&fulfillment=3&card=4111111111111111");
            await _app.Browse("web:", landing);
            string order = await _app.WaitFor("Your food and drink order is confirmed");
            string cnum = Regex.Match(landing, @"cnum=(\d+)").Groups[1].Value;
            Assert.Contains(cnum, order);
            Assert.Contains("Food & Drink Order (3)", order);
            Assert.Contains("1 Large", order);
            Assert.Contains("Lanrovo Lakeshore 14", order);

            // Its QR code opens the barcode page with the show's tickets and this food order (the
            // show is tomorrow: the orders are looked up around the show's date).
            await _app.Tap("tappable VerticalStackLayout");
            string scan = await _app.WaitFor("(TicketBarcodeScanPage)");
            Assert.Contains(tickets, scan);
            Assert.Contains("1 Large Popcorn, 2 Fountain Drink", scan);
            Assert.Contains("Guest Pick Up", scan);
            Assert.Contains("Walk-up pick-up", scan);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task ListsPastOrdersWithThisDevicesOrdersAndOpensOne()
    {
        // An order bought on this device before signing in shows with the account's own orders.
        var (_, guest) = await Buy(WebAddress(await OpenCheckout()), "email=guest@example.com&q112=1&card=4111111111111111");
        await Register();
        try
        {
            // The account has no orders yet: the list holds the device's.
            string orders = await OpenOrders();
            Assert.DoesNotContain("unable to download", orders);
            Assert.Contains("Upcoming Tickets & Orders", orders);
            await TapOrder(guest);
            await _app.WaitFor(guest);

            var (_, mine) = await Buy(WebAddress(await OpenCheckout()), "email=buyer@example.com&q111=2&card=4111111111111111");
            await OpenOrders();
            await TapOrder(guest);
            await _app.WaitFor(guest);
            await _app.Back();
            await TapOrder(mine);
            string order = await _app.WaitFor("RefundButton");
            Assert.Contains(mine, order);
            Assert.Contains("2 Tickets", order);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task RefundsTicketsOnTheRefundPageAndOffersNoSecondRefund()
    {
        await Register();
        try
        {
            var (_, cnum) = await Buy(WebAddress(await OpenCheckout()), "email=buyer@example.com&q111=1&card=4111111111111111");
            await OpenOrders();
            await TapOrder(cnum);
            await _app.WaitFor("RefundButton");

            // "Keep my order" closes the refund page and leaves the order as it was.
            string url = WebAddress(await _app.Tap("RefundButton"));
            Assert.StartsWith($"{_server}/Refund?ConfirmationNumber={cnum}&CustomerId=", url);
            Assert.Contains("RefundButton", await _app.Browse("web:", $"{_server}/account/purchase"));

            url = WebAddress(await _app.Tap("RefundButton"));
            var (_, landing) = await Post(url, "to=card");
            await _app.Browse("web:", landing);
            string refunded = await _app.WaitFor("Your refund is complete");
            Assert.Contains("Refund Number", refunded);
            Assert.DoesNotContain("RefundButton", refunded);

            // The refund page refuses the order a second time.
            var (status, _) = await Post(url, "to=card");
            Assert.Equal(HttpStatusCode.Conflict, status);
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task ListsGiftCardsShowsABalanceRenamesOneAndAddsOneByNumber()
    {
        await Register();
        try
        {
            await _app.Home(4);
            await _app.Tap("GiftCards");
            await _app.WaitFor("Add a Gift Card");

            // Both fields are checked before the card is looked up.
            await _app.Tap("Save");
            string refused = await _app.WaitFor("Invalid Gift Card Name");
            Assert.Contains("Invalid Gift Card", refused.Replace("Invalid Gift Card Name", ""));

            await TypeAfter("Name Your Card", "Birthday card");
            // A number typed with spaces, as the app takes it.
            await TypeAfter("Card Number", "6006 4900 0000 0002");
            await _app.Tap("Save");
            string cards = await _app.WaitFor("Birthday card");
            Assert.Contains("$50.00", cards);

            await TapNear("$50.00", "$50.00");
            await _app.Tap("GiftCardName");
            string detail = await _app.WaitFor("(GiftCardDetailPage)");
            Assert.Contains("$50.00", detail);
            Assert.Contains("•••• 0002", detail);

            // An empty name is refused; a new one shows on the card.
            await TapNear("Edit Card Name", "Edit Card Name");
            await _app.WaitFor("(RenameGiftCardPage)");
            await TypeAfter("Name Your Card", "");
            await _app.Tap("Save");
            await _app.WaitFor("Invalid Gift Card Name");
            await TypeAfter("Name Your Card", "Movie money");
            await _app.Tap("Save");
            Assert.Contains("(GiftCardDetailPage)", await _app.WaitFor("== Movie money"));
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Fact]
    public async Task OpensTheGiftCardShopAlsoAfterAConfirmationIsClosedWithBack()
    {
        await Buy(WebAddress(await OpenCheckout()), "email=guest@example.com&q111=1&card=4111111111111111");
        await _app.Back();
        await _app.WaitFor("(MovieDetailPage)");

        await _app.OpenLink($"{_server}/gifts");
        string shop = await _app.WaitFor("(BuyGiftCardsPage)");
        Assert.Contains("button: Buy Gift Cards", shop);
        await _app.Home();
    }

    [Fact]
    public async Task ChangesTheSeatsOfAnOrderAndShowsThemInTheOrder()
    {
        await Register();
        try
        {
            var (_, cnum) = await Buy(WebAddress(await OpenCheckout()), "email=buyer@example.com&q111=2&card=4111111111111111");
            await OpenOrders();
            await TapOrder(cnum);
            string url = WebAddress(await _app.Tap("ChangeSeatsButton"));
            Assert.Contains($"ConfirmationNumber={cnum}&", url);
            Assert.Contains("your seats", await Web.GetStringAsync(url));

            var (status, landing) = await Post(url, "seats=J1, J2");
            Assert.Equal(HttpStatusCode.Found, status);
            await _app.Browse("web:", landing);
            // The person follows the landing page's link back to the ticket history: the app
            // closes the seat map and the order and shows the More tab.
            await _app.Browse("web:", new Uri(new Uri(landing), Link(await Web.GetStringAsync(landing), "Back to Ticket History")).ToString());
            await _app.WaitFor("#Purchases");
            Assert.DoesNotContain("alert:", await _app.Show());
            await OpenOrders();
            await TapOrder(cnum);
            Assert.Contains("Seats: J1, J2", await _app.WaitFor("Seats: J"));
        }
        finally
        {
            await _app.SignOut();
        }
    }

    [Theory]
    [InlineData("taken", HttpStatusCode.Conflict)]
    [InlineData("two", HttpStatusCode.BadRequest)]
    [InlineData("unknown", HttpStatusCode.NotFound)]
    public async Task TheSeatMapRefusesSeatsTakenOrMissingAndOrdersItDoesNotKnow(string mistake, HttpStatusCode refused)
    {
        string checkout = WebAddress(await OpenCheckout());
        await Post(checkout, "email=other@example.com&q112=1&card=4111111111111111");
        var (_, cnum) = await Buy(checkout, "email=guest@example.com&q111=1&card=4111111111111111");
        string seat = Regex.Match(await _app.WaitFor("Seat: "), @"Seat: (\w+)").Groups[1].Value;
        string url = WebAddress(await _app.Tap("ChangeSeatsButton"));
        string map = await Web.GetStringAsync(url);
        string taken = Regex.Match(map, @"Taken: (\w+)").Groups[1].Value;
        if (mistake == "unknown")
            url = url.Replace($"ConfirmationNumber={cnum}", "ConfirmationNumber=1");

        var (status, _) = await Post(url, mistake == "taken" ? $"seats={taken}" : mistake == "two" ? "seats=J11, J12" : "seats=J10");
        Assert.Equal(refused, status);
        Assert.Contains("(ChangeSeatsPage)", await _app.Show());

        // Keeping the seats closes the map; the order still has its seat.
        await _app.Browse("web:", new Uri(new Uri(url), Link(map, "Keep my seats")).ToString());
        await _app.WaitFor("(BuyTicketsConfirmationPage)");
        Assert.Contains($"Seat: {seat}", await _app.WaitFor("Seat: "));
        await _app.Home();
    }

    [Fact]
    public async Task HandsTheGiftCardShopToTheBrowser()
    {
        await _app.Home();
        await _app.OpenLink($"{_server}/gifts");
        await _app.WaitFor("(BuyGiftCardsPage)");
        _phone.Device.Opened.Clear();
        await _app.Tap("button: Buy Gift Cards");
        Assert.Contains($"browser: {_server}/gift-cards", _phone.Device.Opened);
        Assert.Contains("Give the gift of movies", await Web.GetStringAsync($"{_server}/gift-cards"));
        await _app.Home();
    }

    [Theory]
    [InlineData("/mobileappconfirmation.aspx?email=guest%40example.com&cnum=abc", true)]
    [InlineData("/mobileappconfirmation.aspx?email=guest%40example.com", false)]
    [InlineData("/content/terms", false)]
    public async Task TheCheckoutOpensNoConfirmationForALandingWithoutAnOrderNumber(string landing, bool showsRetry)
    {
        string url = WebAddress(await OpenCheckout());

        await _app.Browse("web:", _server + landing);
        await Task.Delay(500);
        string page = await _app.Show();
        Assert.Contains("(BuyTicketsPurchasePage)", page);
        Assert.Equal(showsRetry, page.Contains("tappable Border"));
        if (showsRetry)
            Assert.Contains(url, await _app.Tap("tappable Border"));
        await _app.Home();
    }

    // The way there: the movie's showtimes near 60601, tomorrow, 7:00 PM at Lanrovo Lakeshore 14.
    private async Task<string> OpenCheckout()
    {
        await _app.Home(1);
        await _app.WaitFor("button: The Long Harbor");
        await _app.Tap("button: The Long Harbor");
        string movie = await _app.WaitFor("NearbyZipCode", "Showtimes Near");
        if (movie.Contains("NearbyZipCode"))
        {
            await _app.Type("NearbyZipCode", "60601");
            await _app.Tap("NearbySearchByZipCode");
        }
        await _app.WaitFor("Lanrovo Lakeshore 14");
        await _app.Tap(Driver.DateTab(1));
        await TapNear("Lanrovo Lakeshore 14", "7:00");
        return await _app.WaitFor("(BuyTicketsPurchasePage)");
    }

    private async Task<(string Page, string Cnum)> Buy(string url, string form)
    {
        var (status, landing) = await Post(url, form);
        Assert.Equal(HttpStatusCode.Found, status);
        string cnum = Regex.Match(landing, @"cnum=(\d+)").Groups[1].Value;
        await _app.Browse("web:", landing);
        await _app.WaitFor("(BuyTicketsConfirmationPage)");
        return (await _app.WaitFor(cnum), cnum);
    }

    // A guest reaches them from Home's View All Tickets, shown on the day of the show.
    private async Task OpenUpcomingTickets()
    {
        await _app.Home();
        await _app.Ui.Invoke(() => App.Current.NavigationService.Navigate<TransactionsViewModel, TransactionsViewModel.Parameters>(
            new() { DisplayFilter = TransactionsViewModel.DisplayFilter.UpcomingTickets }));
    }

    private async Task<string> OpenOrders()
    {
        await _app.Home(4);
        await _app.Tap("Purchases");
        return await _app.WaitFor("Tickets & Orders", "unable to download");
    }

    private async Task Register()
    {
        int n = Interlocked.Increment(ref _people);
        await _app.Home(4);
        await _app.Tap("SignIn");
        await TapNear("Register", "Register");
        await TypeAfter("First Name", "Pat");
        await TypeAfter("Last Name", "Buyer" + (char)('a' + n % 26));
        await TypeAfter("Email Address", $"buyer{n}-{Guid.NewGuid():N}@example.com");
        await TypeAfter("Password", "secret123");
        await TypeAfter("ZIP Code", "60601");
        await _app.Tap("RegisterButton");
        await _app.WaitFor("ManageDevicesButton");
        await _app.Tap("ManageDevicesButton");
        await _app.WaitFor("MovieRewardsPage");
    }

    // Helpers for what the driver does not name: the web view's address, a form posted as the
    // person would, a row of the orders list by its order number, a tappable drawn around a text.

    private static string WebAddress(string page) => Regex.Match(page, @"web: (\S+)").Groups[1].Value;

    private static string Link(string html, string text) => Regex.Match(html, $"href=\"([^\"]+)\">{text}<").Groups[1].Value;

    private static async Task<(HttpStatusCode Status, string Landing)> Post(string url, string form)
    {
        var response = await Web.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));
        return (response.StatusCode, response.Headers.Location is Uri to ? new Uri(new Uri(url), to).ToString() : null);
    }

    /// <summary>
    /// Taps the order's row in the orders list, or its Order Food &amp; Drink button.
    /// </summary>
    private async Task TapOrder(string cnum, bool food = false)
    {
        await _app.WaitFor("Tickets & Orders");
        await _app.Ui.Invoke(() =>
        {
            _screen.Render();
            int at = _screen.Targets.ToList().FindIndex(t => t.BindingContext is TransactionViewModel vm
                && vm.ConfirmationNumber.ToString() == cnum && t is Button == food);
            Assert.True(at >= 0, $"no order {cnum} in the list");
            _screen.Tap(at + 1);
            return true;
        });
        await _app.Show();
    }

    /// <summary>
    /// Taps the numbered element drawn at or above the first line holding text, after anchor.
    /// </summary>
    private async Task TapNear(string anchor, string text)
    {
        await _app.Show();
        await _app.Ui.Invoke(() =>
        {
            var lines = _screen.Render().Split('\n');
            int from = Array.FindIndex(lines, l => l.Contains(anchor));
            int at = from < 0 ? -1 : Array.FindIndex(lines, from, l => l.Contains(text));
            Assert.True(at >= 0, $"no '{text}' after '{anchor}' on the page");
            var number = Enumerable.Range(0, at + 1).Reverse().Select(i => Numbered.Match(lines[i])).First(m => m.Success);
            _screen.Tap(int.Parse(number.Groups[1].Value));
            return true;
        });
        await _app.Show();
    }

    private async Task TypeAfter(string label, string text)
    {
        await _app.Show();
        await _app.Ui.Invoke(() =>
        {
            var lines = _screen.Render().Split('\n');
            int at = Array.FindIndex(lines, l => l.Trim() == label);
            Assert.True(at >= 0, $"no '{label}' on the page");
            var entry = lines.Skip(at + 1).Select(l => Numbered.Match(l)).First(m => m.Success);
            _screen.Type(int.Parse(entry.Groups[1].Value), text);
            return true;
        });
    }
}
