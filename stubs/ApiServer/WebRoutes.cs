// Stand-in for the app's web checkout (the pages its web views open on the service address: the
// ticket seat map and seat change, food order, Movie Club sign-up/cancel/payment, refund, the gift
// card shop, the signed-out Movie Rewards page, Movie Club's plans and Platinum) and for the
// marketing service Iterable (api/...).
// Pages are plain HTML forms; finishing one lands on the URL the app's web-view pages watch for
// (mobileappconfirmation.aspx?email=..&cnum=.., .../actioncomplete, Refund/Confirmation/..,
// TicketSeatMap/Mobile/seatSwap...). No money is taken.
// It also answers the public address lookup of About (/ip) with the caller's address as seen here.
using System.Text;
using Lanrovo.Framework.Enums.Subscriptions;
using Microsoft.AspNetCore.WebUtilities;
using IterableMessage = Lanrovo.Mobile.Services.Iterable.Responses.Message;
using Lanrovo.Mobile.Services.Iterable.Requests;
using Lanrovo.Mobile.Services.Iterable.Responses;

namespace Lanrovo.ApiServer;

public static class WebRoutes
{
    class IterableUser
    {
        public string UserId, Email;
        public bool OptOut;
        public List<Device> Devices = new();
        public List<IterableMessage> Messages;
        public List<string> Events = new();
    }

    static readonly Dictionary<string, IterableUser> Users = new();

    /// <summary>
    /// An order in the data file, made at start as the checkout makes it: a Movie Club sign-up
    /// (Plan) of the member with that email, else tickets (price name: how many) for the show at
    /// that theater of that movie, InDays from today at Time.
    /// </summary>
    public class SampleOrder
    {
        public long Cnum { get; set; }
        public string Email { get; set; }
        public PlanType? Plan { get; set; }
        public int TheaterId { get; set; }
        public int MovieId { get; set; }
        public int InDays { get; set; }
        public string Time { get; set; }
        public Dictionary<string, int> Tickets { get; set; } = new();
    }

    static void AddSampleOrders()
    {
        foreach (var s in Store.Data.Orders.Where(x => !Store.Orders.ContainsKey(x.Cnum)))
        {
            var m = Store.ByEmail(s.Email);
            if (s.Plan != null)
            {
                if (m != null && Store.Data.Plans.FirstOrDefault(p => p.PlanType == s.Plan) is PlanData plan)
                    PlanOrder(s.Cnum, m, plan, m.Card?.CardNumberMasked, m.ActivatedAt ?? DateTime.Now);
                continue;
            }
            var start = DateTime.Today.AddDays(s.InDays).Add(TimeSpan.Parse(s.Time ?? "0:00"));
            if (Store.Shows.FirstOrDefault(x => x.TheaterId == s.TheaterId && x.MovieId == s.MovieId && x.Start == start) is not Show show) continue;
            var lines = Prices(show.Start, show.PrintTypeName).Select(p => (P: p, N: s.Tickets.GetValueOrDefault(p.Name))).Where(x => x.N > 0).ToList();
            if (lines.Count > 0) TicketOrder(s.Cnum, show, m, s.Email, lines, m?.Card?.CardNumberMasked, null);
        }
    }

    public static List<TicketPricev2> Prices(DateTime start, string print)
    {
        decimal up = Store.Data.PrintUpcharges.GetValueOrDefault(print ?? "");
        bool discounted = Store.Data.Discounts.ContainsKey(start.DayOfWeek) || start.Hour < 16;
        return Store.Data.TicketPrices.Select(t => new TicketPricev2
        {
            CatalogId = t.CatalogId, ProductId = t.ProductId, VariantId = t.VariantId, Name = t.Name,
            OriginalPrice = t.OriginalPrice + up, DiscountPrice = discounted && t.DiscountPrice != null ? t.DiscountPrice + up : null
        }).ToList();
    }

    static string E(object s) => System.Net.WebUtility.HtmlEncode(s?.ToString() ?? "");

    static IResult Html(string title, string body, int status = 200) => Results.Content(
        $"<!DOCTYPE html><html><head><meta name=\"viewport\" content=\"width=device-width\"><title>{E(title)}</title></head><body><h1>{E(title)}</h1>{body}</body></html>",
        "text/html", Encoding.UTF8, status);

    static string Input(string label, string name, object value = null, string type = "text") =>
        $"<p><label>{E(label)} <input type=\"{type}\" name=\"{name}\" value=\"{E(value)}\"></label></p>";

    static string Form(params string[] parts) => $"<form method=\"post\">{string.Concat(parts)}<p><button type=\"submit\">Continue</button></p></form>";

    static string Q(HttpContext c, params string[] keys) => keys.Select(k => c.Request.Query[k].ToString()).FirstOrDefault(v => !string.IsNullOrEmpty(v));

    static Dictionary<string, string> FormOf(HttpContext c) => QueryHelpers.ParseQuery(Api.Body(c)).ToDictionary(x => x.Key, x => x.Value.ToString(), StringComparer.OrdinalIgnoreCase);

    static int Num(Dictionary<string, string> f, string key) => int.TryParse(f.GetValueOrDefault(key), out var n) && n > 0 ? n : 0;

    static string Masked(string card) => "************" + (card?.Length >= 4 ? card[^4..] : "1111");

    /// <summary>The customer a page was opened for (CustomerId and Token in the query); null for a guest.</summary>
    static (Member M, IResult Error) Who(HttpContext c)
    {
        if (Api.Int(Q(c, "CustomerId", "customer_id")) is not int id) return (null, null);
        string token = Q(c, "Token");
        return token != null && Store.Sessions.TryGetValue(token, out var s) && s.Expires > DateTime.UtcNow && s.CustomerId == id && Store.Members.TryGetValue(id, out var m)
            ? (m, null) : (null, Html("Please sign in again", "<p>Your session has ended. Close this page and sign in.</p>", 401));
    }

    static IResult Done(long cnum, string email) => Results.Redirect($"/mobileappconfirmation.aspx?email={Uri.EscapeDataString(email)}&cnum={cnum}", false, false);

    static Payment Card(decimal amount, string card) => new() { PaymentType = "Credit Card", CardNumber = Masked(card), Amount = amount };

    static IEnumerable<string> AllSeats(Show show) => Enumerable.Range(0, show.TotalSeats).Select(i => $"{(char)('A' + i / 12)}{i % 12 + 1}");

    /// <summary>The seat of a ticket for unreserved seating, as the app's seat line (CreateSeatsString) reads it.</summary>
    const string GeneralAdmission = "General Admission";

    static List<ConfirmationTicket> SeatedLines(Order o) => o.Ticket.Showtimes.SelectMany(s => s.Tickets).Where(t => t.Seat is not (null or GeneralAdmission)).ToList();

    /// <summary>Seats held by the show's ticket orders that are not refunded, but the one left out.</summary>
    static HashSet<string> Taken(Show show, Order except = null) => Store.Orders.Values
        .Where(o => o != except && o.ShowId == show.Id && o.Ticket is { IsRefund: false })
        .SelectMany(o => SeatedLines(o).SelectMany(t => t.Seat.Split(", "))).ToHashSet();

    /// <summary>The seat map opened for an existing order (ConfirmationNumber in the query): other seats for its tickets.</summary>
    static IResult ChangeSeats(HttpContext c, Member m)
    {
        if (!long.TryParse(Q(c, "ConfirmationNumber"), out var cnum) || !Store.Orders.TryGetValue(cnum, out var o) || o.Ticket == null
            || (m != null && o.CustomerId != m.Profile.Id)) return Html("Change Seats", "<p>That order was not found.</p>", 404);
        var show = Store.Show(o.ShowId);
        var lines = SeatedLines(o);
        if (o.Ticket.IsRefund || lines.Count == 0 || show.Start <= DateTime.Now) return Html("Change Seats", "<p>The seats of this order cannot be changed.</p>", 409);
        var mine = lines.SelectMany(t => t.Seat.Split(", ")).ToList();
        var taken = Taken(show, o);
        if (!HttpMethods.IsPost(c.Request.Method))
            return Html("Change Seats", $"<p>Order {o.Cnum}: your seats {E(string.Join(", ", mine))}</p><p>Taken: {E(string.Join(", ", taken.Order()))}</p>"
                + Form(Input($"New seats ({mine.Count}, as A1, A2)", "seats", string.Join(", ", mine)))
                + "<p><a href=\"/TicketSeatMap/Mobile/seatSwapCancel\">Keep my seats</a></p>");
        var wanted = (FormOf(c).GetValueOrDefault("seats") ?? "").ToUpperInvariant()
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct().ToList();
        if (wanted.Count != mine.Count || wanted.Except(AllSeats(show)).Any())
            return Html("Change Seats", $"<p>Choose {mine.Count} different seats of this auditorium.</p>", 400);
        if (wanted.Where(taken.Contains).ToList() is { Count: > 0 } busy)
            return Html("Change Seats", $"<p>Already taken: {E(string.Join(", ", busy))}. Choose other seats.</p>", 409);
        int at = 0;
        foreach (var t in lines)
        {
            t.Seat = string.Join(", ", wanted.Skip(at).Take(t.Quantity));
            at += t.Quantity;
        }
        return Results.Redirect($"/TicketSeatMap/Mobile/SeatsChanged?ConfirmationNumber={o.Cnum}", false, false);
    }

    static IResult Tickets(HttpContext c)
    {
        var (m, error) = Who(c);
        if (error != null) return error;
        if (Q(c, "ConfirmationNumber") != null) return ChangeSeats(c, m);
        if (Store.Show(Api.Int(Q(c, "ShowtimeId", "showtime_id")) ?? 0) is not Show show) return Html("Showtime not found", "", 404);
        var movie = Store.Movie(show.MovieId);
        var theater = Store.Theater(show.TheaterId);
        var prices = Prices(show.Start, show.PrintTypeName);
        var credit = m?.Club.IsActive == true ? m.Credits.FirstOrDefault(x => !x.IsUsed && (x.DateExpire == null || x.DateExpire > DateTime.Now)) : null;
        string title = $"{movie.Title} - {theater.Name}, {show.Start:ddd MMM d h:mm tt} ({show.PrintTypeName})";
        if (!HttpMethods.IsPost(c.Request.Method))
            return Html("Tickets", $"<p>{E(title)}</p><p>{show.TotalSeats - show.Sold} seats left</p>" + Form(
                Input("Email", "email", m?.Profile.Email, "email"),
                string.Concat(prices.Select(p => Input($"{p.Name} ({p.DiscountPrice ?? p.OriginalPrice:$0.00})", "q" + p.VariantId, 0, "number"))),
                credit == null ? "" : "<p><label><input type=\"checkbox\" name=\"credit\" value=\"1\"> Use a Movie Club credit</label></p>",
                Input("Card number (not charged)", "card", m?.Card?.CardNumberMasked)));

        var f = FormOf(c);
        var lines = prices.Select(p => (P: p, N: Num(f, "q" + p.VariantId))).Where(x => x.N > 0).ToList();
        int count = lines.Sum(x => x.N);
        string email = f.GetValueOrDefault("email")?.Trim();
        if (count == 0 || string.IsNullOrEmpty(email)) return Html("Tickets", "<p>Choose at least one ticket and enter an email address.</p>", 400);
        if (show.Start <= DateTime.Now || count > show.TotalSeats - show.Sold) return Html("Tickets", "<p>Not enough seats are left for this show.</p>", 409);

        var o = TicketOrder(Store.NewCnum(), show, m, email, lines, f.GetValueOrDefault("card"), credit != null && f.ContainsKey("credit") ? credit : null);
        return Done(o.Cnum, email);
    }

    /// <summary>
    /// A ticket order for a show (lines: how many of each price), seated on seats still free,
    /// paid with the card, with one ticket on the Movie Club credit when one is given; stored.
    /// </summary>
    public static Order TicketOrder(long cnum, Show show, Member m, string email, List<(TicketPricev2 P, int N)> lines, string card, SubscriptionCreditHistoryItem credit)
    {
        var movie = Store.Movie(show.MovieId);
        var theater = Store.Theater(show.TheaterId);
        int count = lines.Sum(x => x.N);
        var free = new Queue<string>(AllSeats(show).Except(Taken(show)));
        bool useCredit = credit != null;
        decimal savings = 0;
        var tickets = new List<ConfirmationTicket>();
        foreach (var (p, n) in lines)
        {
            var seats = Enumerable.Range(0, n).Select(_ => free.Dequeue()).ToList();
            show.Sold += n;
            decimal unit = p.DiscountPrice ?? p.OriginalPrice;
            tickets.Add(new ConfirmationTicket
            {
                Quantity = n, TicketType = p.Name, TicketPrice = unit, OriginalTicketPrice = p.OriginalPrice,
                Seat = show.Seating == ReservedSeatingDisplayType.ReservedSeating ? string.Join(", ", seats) : GeneralAdmission,
                DiscountPriceDescription = p.DiscountPrice == null ? null : "Discount price"
            });
            if (useCredit && savings == 0) savings = unit;
        }
        decimal subtotal = tickets.Sum(t => t.TicketPrice.Value * t.Quantity) - savings, fee = Store.Data.OnlineFee * count;
        decimal tax = Math.Round(subtotal * Store.Data.TaxRate, 2);
        var o = new Order { Cnum = cnum, CustomerId = m?.Profile.Id ?? 0, Email = email, ShowId = show.Id, UsedCredit = useCredit };
        var t = o.Ticket = new TicketConfirmation
        {
            Confirmation = o.Cnum, TransactionId = (int)(o.Cnum % 100000000), Email = email, TransactionDate = DateTime.Now, Amount = subtotal + fee + tax, Tax = tax,
            Payments = new() { Card(subtotal + fee + tax, card) }, Theater = Store.Basic(theater), OrderNumber = o.Cnum.ToString(),
            OnlineFeeSubTotal = fee, OnlineFeeListPrice = Store.Data.OnlineFee, SubscriptionSavings = savings, IsOrderInitiated = true,
            TicketInstructionHeader = "Your tickets", TicketInstruction = "Show the confirmation code at the door.", PickupTime = show.Start,
            Showtimes = new()
            {
                new ConfirmationShowtime
                {
                    Title = movie.Title, StartTime = show.Start, PrintType = show.PrintTypeName, Tickets = tickets, IsVr = show.IsVR, MovieId = movie.LanrovoId,
                    PrintAttributes = Store.Data.PrintAttributes.GetValueOrDefault(show.PrintTypeName) ?? new(), MovieImageUrl = movie.HiResMoviePosterUrl,
                    AuditoriumNumber = show.Auditorium, AuditoriumName = $"Auditorium {show.Auditorium}", ShowTimeId = show.Id, Genre = movie.Genres.FirstOrDefault(), Rating = movie.MpaaRating
                }
            }
        };
        t.PennyTransactionId = t.TransactionId;
        if (useCredit)
        {
            t.Payments.Add(new Payment { PaymentType = "Movie Club Credit", Credits = 1 });
            t.SubscriptionsSavings.Add(new SubscriptionsSaving { Title = "Movie Club credit", Amount = savings });
            credit.IsUsed = true;
            credit.MovieTitle = movie.Title;
            credit.ShowTime = show.Start;
        }
        if (m?.Profile.OptedIntoLoyaltyProgram == true && (o.Points = (int)(subtotal * Store.Data.PointsPerDollar)) > 0)
            t.LoyaltyAccumulation = Store.AddPoints(m, o.Points, AccumulationType.WebPurchase, $"Tickets for {movie.Title}", theater.Id, movie.HiResMoviePosterUrl);
        Store.Orders[o.Cnum] = o;
        if (m != null) t.SubscriptionsTierProgressMessage = SubscriptionRoutes.ProgressMessage(m);
        return o;
    }

    static IResult Food(HttpContext c)
    {
        var (m, error) = Who(c);
        if (error != null) return error;
        if (Store.Show(Api.Int(Q(c, "ShowtimeId")) ?? 0) is not Show show) return Html("Showtime not found", "", 404);
        var movie = Store.Movie(show.MovieId);
        var theater = Store.Theater(show.TheaterId);
        if (!theater.IsConcessionsEnabled) return Html("Food and drinks", "<p>This theater does not take food orders in the app.</p>", 409);
        if (!HttpMethods.IsPost(c.Request.Method))
            return Html("Food and drinks", $"<p>{E(movie.Title)}, {show.Start:ddd MMM d h:mm tt} at {E(theater.Name)}</p>" + Form(
                Input("Email", "email", m?.Profile.Email, "email"),
                string.Concat(Store.Data.Concessions.Select(i => Input($"{i.ProductName} ({i.ProductSubTotal:$0.00})", "c" + i.ProductId, 0, "number"))),
                "<p><label>Pick-up <select name=\"fulfillment\"><option value=\"3\">Walk up</option><option value=\"2\">I am here</option><option value=\"1\">Delivery to seat</option></select></label></p>",
                Input("Card number (not charged)", "card", m?.Card?.CardNumberMasked)));

        var f = FormOf(c);
        string email = f.GetValueOrDefault("email")?.Trim();
        var items = Store.Data.Concessions.Select(i => (I: i, N: Num(f, "c" + i.ProductId))).Where(x => x.N > 0).Select(x =>
        {
            var item = Store.Clone<ConcessionItem>(x.I);
            item.Quantity = x.N;
            item.ProductSubTotal = x.I.ProductSubTotal * x.N;
            return item;
        }).ToList();
        if (items.Count == 0 || string.IsNullOrEmpty(email)) return Html("Food and drinks", "<p>Choose at least one item and enter an email address.</p>", 400);
        decimal subtotal = items.Sum(i => i.ProductSubTotal), tax = Math.Round(subtotal * Store.Data.TaxRate, 2);
        int fulfillment = Num(f, "fulfillment") is int n and > 0 ? n : 3;
        var pickup = show.Start.AddMinutes(-15);
        var o = new Order { Cnum = Store.NewCnum(), CustomerId = m?.Profile.Id ?? 0, Email = email, ShowId = show.Id };
        o.Concession = new ConcessionConfirmation
        {
            Confirmation = o.Cnum, TransactionId = (int)(o.Cnum % 100000000), Email = email, TransactionDate = DateTime.Now, Amount = subtotal + tax, Tax = tax,
            Payments = new() { Card(subtotal + tax, f.GetValueOrDefault("card")) }, OrderNumber = fulfillment == 1 ? null : o.Cnum.ToString(), Theater = Store.Basic(theater),
            Title = movie.Title, MovieImageUrl = movie.HiResMoviePosterUrl, StartTime = show.Start, ShowTimeId = show.Id, ConcessionItems = items,
            FulFillmentTypeId = fulfillment, PickupTime = pickup, ConcessionInstructionHeader = "Your order",
            ConcessionInstruction = fulfillment == 1 ? "We bring your order to your seat." : "Pick up your order at the concession stand.",
            ConcessionFulfillmentMessage = fulfillment switch { 1 => "Delivery to your seat", 2 => "I Am Here pick-up", _ => "Walk-up pick-up" },
            // Delivery to the seat: the time the order is brought, which the app shows after "at" and "Seat".
            ConcessionDeliveryMessage = fulfillment == 1 ? $"{pickup:h:mm tt}" : null
        };
        if (m?.Profile.OptedIntoLoyaltyProgram == true && (o.Points = (int)(subtotal * Store.Data.PointsPerDollar)) > 0)
            o.Concession.LoyaltyAccumulation = Store.AddPoints(m, o.Points, AccumulationType.ConcessionPurchase, "Food and drinks", theater.Id);
        Store.Orders[o.Cnum] = o;
        return Done(o.Cnum, email);
    }

    static IResult Membership(HttpContext c)
    {
        var (m, error) = Who(c);
        if (error != null) return error;
        if (m == null) return Results.Redirect("/membership/signin?returnurl=/subscriptions/mobile");
        string mode = Q(c, "mode") ?? "SignUp";
        bool post = HttpMethods.IsPost(c.Request.Method);
        var f = post ? FormOf(c) : new();
        var club = m.Club;
        switch (mode.ToLowerInvariant())
        {
            case "cancel":
                if (!club.CanCancel) return Html("Movie Club", "<p>There is no membership to cancel.</p>", 409);
                if (!post) return Html("Cancel Movie Club", $"<p>Your benefits stay until {club.NextBillingDate:MMM d, yyyy}.</p>" + Form() + "<p><a href=\"/subscriptions/mobile/actionstopped\">Keep my membership</a></p>"
                    + (club.AccountStatus == AccountStatus.Active && !club.HasPendingPause ? $"<h2>Pause instead</h2><form method=\"post\"><input type=\"hidden\" name=\"instead\" value=\"pause\"><p>No billing and no credits for {Store.Data.PauseMonths} month(s) from {club.NextBillingDate:MMM d, yyyy}.</p><p><button type=\"submit\">Pause my membership</button></p></form>" : "")
                    + (club.AccountStatus == AccountStatus.Active ? "<h2>Change plan instead</h2><form method=\"post\"><input type=\"hidden\" name=\"instead\" value=\"change\">"
                        + string.Concat(Store.Data.Plans.Where(p => p.PlanType != m.Plan).Select(p => $"<p><label><input type=\"radio\" name=\"plan\" value=\"{(int)p.PlanType}\"> {E(p.PlanName)} {p.Price:$0.00}{E(p.PriceLabel)}</label></p>"))
                        + "<p><button type=\"submit\">Change my plan</button></p></form>" : ""));
                // The alternatives to cancelling: a pause, or another plan from the next billing date.
                if (f.GetValueOrDefault("instead") == "pause")
                    return club.AccountStatus == AccountStatus.Active && SubscriptionRoutes.Change(m, Lanrovo.Framework.Enums.Subscriptions.Action.PauseMembership).Success
                        ? Results.Redirect("/subscriptions/mobile/pauseplanactioncomplete", false, false) : Html("Pause Movie Club", "<p>This membership cannot be paused now.</p>", 409);
                if (f.GetValueOrDefault("instead") == "change")
                {
                    var to = Store.Data.Plans.FirstOrDefault(p => (int)p.PlanType == Num(f, "plan"));
                    if (to == null) return Html("Change plan", "<p>Choose a plan.</p>", 400);
                    var change = SubscriptionRoutes.ChangePlan(m, to);
                    return change.Success ? Results.Redirect("/subscriptions/mobile/changeplanactioncomplete", false, false) : Html(change.ChangePlanConfirmationHeader, $"<p>{E(change.ChangePlanConfirmationText)}</p>", 409);
                }
                club.AccountStatus = AccountStatus.Cancelled;
                club.HasPendingPause = false;
                club.PauseStartDate = club.PauseEndDate = null;
                Store.SyncClub(m);
                return Results.Redirect("/subscriptions/mobile/actioncomplete", false, false);
            case "editpayment":
                if (!post) return Html("Payment method", Form(Input("Card number (not charged)", "card", m.Card?.CardNumberMasked), Input("Card type", "type", m.Card?.CardType ?? "Visa")));
                m.Card = new PaymentMethod { CustomerId = m.Profile.Id, CardType = f.GetValueOrDefault("type") ?? "Card", CardNumberMasked = Masked(f.GetValueOrDefault("card")) };
                club.PaymentStatus = PaymentStatus.ValidCard;
                return Results.Redirect("/subscriptions/mobile/actioncomplete", false, false);
            default:
                if (club.HasSubscriptionMembership) return Html("Movie Club", $"<p>You are already a member ({E(Store.PlanOf(m)?.PlanName)}).</p>", 409);
                if (!post) return Html("Join Movie Club", Form(
                    string.Concat(Store.Data.Plans.Select((p, i) => $"<p><label><input type=\"radio\" name=\"plan\" value=\"{(int)p.PlanType}\"{(i == 0 ? " checked" : "")}> {E(p.PlanName)} {p.Price:$0.00}{E(p.PriceLabel)}</label></p>")),
                    Input("Card number (not charged)", "card", m.Card?.CardNumberMasked)));
                var plan = Store.Data.Plans.FirstOrDefault(p => (int)p.PlanType == Num(f, "plan"));
                if (plan == null) return Html("Join Movie Club", "<p>Choose a plan.</p>", 400);
                m.Plan = plan.PlanType;
                m.ActivatedAt = DateTime.Now;
                club.AccountStatus = AccountStatus.Active;
                club.PaymentStatus = PaymentStatus.ValidCard;
                club.NextBillingDate = DateTime.Today.AddMonths(plan.Months);
                Store.SyncClub(m);
                m.Card ??= new PaymentMethod { CustomerId = m.Profile.Id, CardType = "Card", CardNumberMasked = Masked(f.GetValueOrDefault("card")) };
                for (int i = 0; i < plan.Credits; i++)
                    m.Credits.Add(new SubscriptionCreditHistoryItem { CreditDescription = plan.PlanName + " credit", DateAvailable = DateTime.Today, DateExpire = club.NextBillingDate.AddMonths(2), AvailableUseCount = 1 });
                var o = PlanOrder(Store.NewCnum(), m, plan, f.GetValueOrDefault("card"), DateTime.Now);
                return Done(o.Cnum, m.Profile.Email);
        }
    }

    /// <summary>The order of a Movie Club sign-up (made at <paramref name="when"/>), paid with the card; stored.</summary>
    public static Order PlanOrder(long cnum, Member m, PlanData plan, string card, DateTime when)
    {
        decimal tax = Math.Round(plan.Price * Store.Data.TaxRate, 2);
        var o = new Order { Cnum = cnum, CustomerId = m.Profile.Id, Email = m.Profile.Email };
        o.Plan = new SubscriptionConfirmation
        {
            Confirmation = o.Cnum, TransactionId = (int)(o.Cnum % 100000000), Email = m.Profile.Email, TransactionDate = when, Amount = plan.Price + tax, Tax = tax,
            Payments = new() { Card(plan.Price + tax, card) }, ProductId = plan.ProductId, ProductName = plan.PlanName,
            MembershipType = plan.PlanName, MembershipPrice = plan.Price, PlanType = plan.PlanType, NextBillingDate = m.Club.NextBillingDate,
            MembershipDescription = string.Join(" ", plan.Benefits)
        };
        if (m.Profile.OptedIntoLoyaltyProgram && (o.Points = (int)(plan.Price * Store.Data.PointsPerDollar)) > 0)
            o.Plan.LoyaltyAccumulation = Store.AddPoints(m, o.Points, AccumulationType.MovieClubSignup, plan.PlanName + " sign-up");
        Store.Orders[o.Cnum] = o;
        return o;
    }

    /// <summary>
    /// The Movie Rewards page of the signed-out Rewards tab (theme=2 is the dark theme): how points
    /// are earned, the featured rewards and the Movie Club plans, with the two links the app's page
    /// turns into its own screens: the sign-in link opens registration, the sign-up link the Movie
    /// Club sign-up. A signed-in customer (customer_id and token) sees their points instead.
    /// </summary>
    static IResult RewardsInfo(HttpContext c)
    {
        var (m, error) = Who(c);
        if (error != null) return error;
        var featured = Store.Data.FeaturedRewardIds.Select(id => Store.Data.Rewards.FirstOrDefault(r => r.Id == id)).Where(r => r != null);
        return Html("Movie Rewards", (Q(c, "theme") == "2" ? "<style>body{background:#000;color:#fff}a{color:#8cf}</style>" : "")
            + $"<p>Earn {Store.Data.PointsPerDollar} points for every dollar you spend on tickets and food, and {Store.Data.SignUpBonusPoints} points when you join.</p><ul>"
            + string.Concat(featured.Select(r => $"<li>{E(r.Name)}: {r.RequiredPoints} points</li>")) + "</ul>"
            + (m == null ? "<p><a href=\"/membership/signin?returnurl=/subscriptions/mobile\">Join Movie Rewards, free</a></p>" : $"<p>You have {m.Points} points.</p>")
            + "<h2>Movie Club</h2>" + PlanList()
            + (m?.Club.HasSubscriptionMembership == true ? "" : "<p><a href=\"/subscriptions/mobile?mode=SignUp&amp;scancc=1\">Join Movie Club</a></p>"));
    }

    static string PlanList() => "<ul>" + string.Concat(Store.Data.Plans.Select(p => $"<li>{E(p.PlanName)} {p.Price:$0.00}{E(p.PriceLabel)}: {E(string.Join(", ", p.Benefits))}</li>")) + "</ul>";

    /// <summary>
    /// Movie Club's plans and Movie Club Platinum (MCPMoreInfoURL, the app's Learn More and See All
    /// Plans): the tickets or visits of a year that reach it, as the tier progress counts them.
    /// </summary>
    static IResult MovieClubInfo() => Html("Movie Club", PlanList()
        + $"<h2>Movie Club Platinum</h2><p>A Movie Club member who buys {LoyaltyRoutes.PlatinumTickets} tickets or makes {LoyaltyRoutes.PlatinumVisits} visits in a year"
        + " is Movie Club Platinum through the next year, and keeps it by reaching it again in that year. The Rewards tab shows your progress this year.</p>");

    static IResult Refund(HttpContext c)
    {
        var (m, error) = Who(c);
        if (error != null) return error;
        if (!long.TryParse(Q(c, "ConfirmationNumber", "Confirmation", "cnum"), out var cnum) || !Store.Orders.TryGetValue(cnum, out var o) || o.Plan != null
            || (m != null && o.CustomerId != m.Profile.Id)) return Html("Refund", "<p>That order was not found.</p>", 404);
        var p = o.Any;
        var show = Store.Show(o.ShowId);
        if (p.IsRefund) return Html("Refund", "<p>This order was already refunded.</p>", 409);
        if (show == null || show.Start <= DateTime.Now) return Html("Refund", "<p>Orders for a show that has started cannot be refunded.</p>", 409);
        if (!HttpMethods.IsPost(c.Request.Method))
            return Html("Refund", $"<p>Order {o.Cnum}: {p.Amount:$0.00}</p>" + Form(
                m == null ? Input("Email used for the order", "email", null, "email") : "",
                "<p><label><input type=\"radio\" name=\"to\" value=\"card\" checked> Back to the card</label> <label><input type=\"radio\" name=\"to\" value=\"credit\"> As store credit</label></p>")
                + "<p><a href=\"/account/purchase\">Keep my order</a></p>");
        var f = FormOf(c);
        if (m == null && !string.Equals(f.GetValueOrDefault("email")?.Trim(), o.Email, StringComparison.OrdinalIgnoreCase))
            return Html("Refund", "<p>The email does not match the order.</p>", 403);
        var owner = Store.Members.GetValueOrDefault(o.CustomerId);
        bool toCredit = f.GetValueOrDefault("to") == "credit" && owner != null;
        p.IsRefund = true;
        p.RefundDate = DateTime.Now;
        // A payment typed Refund marks the purchase refunded (ConfirmationExtentions.IsRefunded); the refund's own payment is
        // store credit, which has no card number (the app shows a card number as "..." and its last four), or the card.
        string card = p.Payments.FirstOrDefault()?.CardNumber;
        p.Payments.Add(new Payment { PaymentType = "Refund", Amount = p.Amount, CardNumber = toCredit ? null : card });
        var payment = toCredit ? new Payment { PaymentType = "Store Credit", Amount = p.Amount } : p.Payments[^1];
        var refund = new RefundConfirmation { RefundTotal = p.Amount - p.Tax, RefundTax = p.Tax, RefundDate = p.RefundDate, Payments = new() { payment }, PennyTransactionId = p.TransactionId };
        if (o.Ticket != null)
        {
            o.Ticket.ConfirmationDescription = toCredit
                ? $"Your refund is complete. {p.Amount:$0.00} was added to your store credit, which is used first at your next purchase."
                : $"Your refund is complete. {p.Amount:$0.00} goes back to the card ending in {(card?.Length >= 4 ? card[^4..] : card)}.";
            refund.Showtimes = o.Ticket.Showtimes;
            o.Ticket.Refunds.Add(refund);
            show.Sold -= o.Ticket.Showtimes.Sum(s => s.Tickets.Sum(t => t.Quantity));
        }
        else
        {
            refund.ConcessionItems = o.Concession.ConcessionItems;
            o.Concession.Refunds.Add(refund);
        }
        if (owner != null)
        {
            if (o.Points > 0) Store.AddPoints(owner, -o.Points, AccumulationType.WebPurchaseRefund, "Refund of order " + o.Cnum);
            if (o.UsedCredit && owner.Credits.FirstOrDefault(x => x.IsUsed && x.ShowTime == show.Start) is SubscriptionCreditHistoryItem credit)
            {
                credit.IsUsed = false;
                credit.MovieTitle = null;
                credit.ShowTime = null;
            }
            if (toCredit)
                owner.StoreCredits.Add(new StoreCredit { PaymentType = "Store Credit", Amount = p.Amount, TransactionDate = DateTime.Now, OriginalTransactionConfirmationNumber = o.Cnum, RefundProcessingInfo = "Available now" });
        }
        return Results.Redirect($"/Refund/Confirmation/{o.Cnum}", false, false);
    }

    /// <summary>The gift card offer: the shop's page, and its mobile view (the Gifts page's web view), which links the balance check.</summary>
    static IResult GiftCardOffer(bool mobile) => Html(Store.Data.GiftCardContent?.Title ?? "Gift Cards",
        $"<p>{E(Store.Data.GiftCardContent?.Content)}</p><p><img src=\"{E(Store.Data.GiftCardContent?.ImageUrl)}\" alt=\"Gift card designs\"></p>"
        + (mobile ? "<p><a href=\"/gift-cards/balance\">Check a gift card balance</a></p>" : ""));

    /// <summary>The gift card balance check: the number given is looked up among the cards issued.</summary>
    static IResult GiftCardBalance(HttpContext c)
    {
        string form = Form(Input("Gift card number", "number"));
        if (!HttpMethods.IsPost(c.Request.Method)) return Html("Gift Card Balance", form);
        string number = string.Concat((FormOf(c).GetValueOrDefault("number") ?? "").Where(char.IsDigit));
        return Store.Data.GiftCards.FirstOrDefault(g => g.Number == number) is GiftCard card
            ? Html("Gift Card Balance", $"<p>Gift card ending in {E(number[^4..])}: {card.Balance:$0.00}</p>" + form)
            : Html("Gift Card Balance", "<p>That gift card number was not found.</p>" + form, 404);
    }

    /// <summary>
    /// Each user seen for the first time gets a copy of every configured in-app message, with the
    /// user id appended to the message id so ids differ between users. Real Iterable only delivers
    /// in-app messages from campaigns sent to that user.
    /// </summary>
    static IterableUser User(string userId, string email)
    {
        var u = (userId != null ? Users.GetValueOrDefault(userId) : null)
            ?? Users.Values.FirstOrDefault(x => email != null && string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
        if (u == null && (userId ?? email) != null)
        {
            string id = userId ?? email;
            Users[id] = u = new IterableUser { UserId = id, Email = email };
            u.Messages = Store.Data.InAppMessages.Select(t =>
            {
                var msg = Store.Clone<IterableMessage>(t);
                msg.MessageId = $"{t.MessageId}-{id}";
                msg.CreatedAt = DateTime.UtcNow.ToString("o");
                return msg;
            }).ToList();
        }
        if (u != null && email != null) u.Email = email;
        return u;
    }

    /// <summary>
    /// Iterable's API requires an API key (the Api-Key header) on each call, but this stub never
    /// reads it. It reads only the JSON body, and a body that does not parse gives Code BadParams.
    /// </summary>
    static IResult Iterable<T>(HttpContext c, Func<T, bool> act) where T : class
    {
        var body = Api.Body<T>(c);
        bool ok = body != null && act(body);
        return Results.Text(JsonConvert.SerializeObject(new IterableApiResponse { Code = ok ? "Success" : "BadParams", Msg = ok ? "" : "Unknown user or message" }), "application/json");
    }

    static bool OnMessage(string userId, string email, string messageId, System.Action<IterableUser, IterableMessage> act)
    {
        var u = User(userId, email);
        var msg = u?.Messages.FirstOrDefault(x => x.MessageId == messageId);
        if (msg == null) return false;
        act(u, msg);
        return true;
    }

    public static void Map(WebApplication app)
    {
        AddSampleOrders();
        app.MapMethods("/TicketSeatMap/Mobile", new[] { "GET", "POST" }, Tickets);
        app.MapMethods("/TicketSelector.aspx", new[] { "GET", "POST" }, Tickets);
        app.MapMethods("/concessions/onlineconcessions/mobile", new[] { "GET", "POST" }, Food);
        app.MapMethods("/subscriptions/mobile", new[] { "GET", "POST" }, Membership);
        app.MapMethods("/Refund", new[] { "GET", "POST" }, Refund);
        // Seat change done: the links the app's change-seats page watches for (seatSwapComplete..., seatSwapCancel).
        app.MapGet("/TicketSeatMap/Mobile/{done}", (HttpContext c, string done) =>
        {
            var msg = Store.Data.GenericMessages.GetValueOrDefault(MobileGenericMessageKey.SeatSwapConfirmation);
            if (done != "SeatsChanged" || !long.TryParse(Q(c, "ConfirmationNumber"), out var cnum) || Store.Orders.GetValueOrDefault(cnum)?.Ticket is not TicketConfirmation t)
                return Html("Change Seats", $"<p>{E(done)}</p>");
            return Html(msg?.Title ?? "Seats changed", $"<p>{E(msg?.Description)}</p><p>Order {cnum}: seats {E(string.Join(", ", t.Showtimes.SelectMany(s => s.Tickets).Select(x => x.Seat).Where(x => x != null)))}</p>"
                + "<p><a href=\"/TicketSeatMap/Mobile/seatSwapCompletePurchaseHistory\">Back to Ticket History</a> <a href=\"/TicketSeatMap/Mobile/seatSwapCompleteMovies\">Browse Movies</a></p>");
        });
        app.MapGet("/movie-rewards-info/mobile", RewardsInfo);
        app.MapGet("/movie-club", MovieClubInfo);
        app.MapGet("/gift-cards", () => GiftCardOffer(false));
        app.MapGet("/gift-cards/mobile", () => GiftCardOffer(true));
        app.MapMethods("/gift-cards/balance", new[] { "GET", "POST" }, GiftCardBalance);
        app.MapGet("/ip", (HttpContext c) => Results.Text(c.Connection.RemoteIpAddress is { } a ? (a.IsIPv4MappedToIPv6 ? a.MapToIPv4() : a).ToString() : ""));
        app.MapGet("/mobileappconfirmation.aspx", (HttpContext c) => Html("Thank you", $"<p>Confirmation {E(Q(c, "cnum"))}</p>"));
        app.MapGet("/Refund/Confirmation/{cnum}", (long cnum) => Html("Refund complete", $"<p>Order {cnum} was refunded.</p>"));
        app.MapGet("/account/purchase", () => Html("Your purchases", "<p>Nothing was changed.</p>"));
        app.MapGet("/subscriptions/mobile/{done}", (string done) => Html("Movie Club", $"<p>{E(done)}</p>"));
        app.MapGet("/membership/signin", () => Html("Sign in", "<p>Sign in in the app, then open this page again.</p>"));
        app.MapGet("/content/{name}", (string name) => Store.Data.Pages.TryGetValue(name, out var html) ? Html(name, html) : Html("Not found", "", 404));

        // Iterable (marketing): users, devices, events and in-app messages, kept in memory.
        app.MapPost("/api/users/registerDeviceToken", (HttpContext c) => Iterable<RegisterDeviceRequest>(c, r =>
        {
            if (r.Device?.Token == null || User(r.UserId, r.Email) is not IterableUser u) return false;
            u.Devices.RemoveAll(d => d.Token == r.Device.Token);
            u.Devices.Add(r.Device);
            return true;
        }));
        app.MapPost("/api/users/update", (HttpContext c) => Iterable<UpdateUserRequest>(c, r =>
        {
            if (User(r.UserId, r.Email) is not IterableUser u) return false;
            u.OptOut = r.CustomFields?.AppActivityOptOut == true;
            return true;
        }));
        app.MapPost("/api/users/updateEmail", (HttpContext c) => Iterable<UpdateEmailRequest>(c, r =>
        {
            var u = (r.CurrentUserId != null ? Users.GetValueOrDefault(r.CurrentUserId) : null) ?? Users.Values.FirstOrDefault(x => x.Email == r.CurrentEmail);
            if (u == null || string.IsNullOrEmpty(r.NewEmail)) return false;
            u.Email = r.NewEmail;
            return true;
        }));
        app.MapPost("/api/users/disableDevice", (HttpContext c) => Iterable<DisableDeviceRequest>(c, r =>
            Users.Values.Sum(u => u.Devices.RemoveAll(d => d.Token == r.Token && (r.Email == null || r.Email == u.Email))) > 0));
        app.MapPost("/api/events/track", (HttpContext c) => Iterable<TrackEventRequest>(c, r =>
        {
            User(r.UserId, r.Email)?.Events.Add(r.EventName);
            return !string.IsNullOrEmpty(r.EventName);
        }));
        app.MapPost("/api/events/trackPushOpen", (HttpContext c) => Iterable<TrackPushOpenRequest>(c, r =>
        {
            User(r.UserId, r.Email)?.Events.Add("pushOpen:" + r.MessageId);
            return true;
        }));
        app.MapGet("/api/inApp/getMessages", (string userId, int? count) =>
        {
            var u = User(userId, null);
            return Results.Text(JsonConvert.SerializeObject(new GetMessagesResponse { Code = "Success", Messages = u?.Messages.Take(count ?? 100).ToList() ?? new() }), "application/json");
        });
        app.MapPost("/api/events/trackInAppOpen", (HttpContext c) => Iterable<TrackInAppMessageOpenRequest>(c, r => OnMessage(r.UserId, r.Email, r.MessageId, (u, m) => m.Read = true)));
        app.MapPost("/api/events/trackInAppClick", (HttpContext c) => Iterable<TrackInAppMessageClickRequest>(c, r =>
            OnMessage(r.UserId, r.Email, r.MessageId, (u, m) => u.Events.Add($"inAppClick:{m.MessageId}:{r.ClickedUrl}"))));
        app.MapPost("/api/events/trackInAppClose", (HttpContext c) => Iterable<TrackInAppMessageCloseRequest>(c, r =>
            OnMessage(r.UserId, r.Email, r.MessageId, (u, m) => u.Events.Add($"inAppClose:{m.MessageId}:{r.CloseAction}"))));
        app.MapPost("/api/events/inAppConsume", (HttpContext c) => Iterable<InAppConsumeRequest>(c, r =>
            OnMessage(r.UserId, r.Email, r.MessageId, (u, m) => u.Messages.Remove(m))));
    }
}
