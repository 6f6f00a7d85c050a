// Stand-in for the app's mobile API server: the in-memory store behind every route. The catalogue
// (theaters, movies, showtime templates, prices, rewards, plans, content) is loaded from the JSON
// data file; customers, sessions, orders, gift cards and the rest are made by the calls.
using Lanrovo.Framework.Enums.Subscriptions;
using ClubProgram = Lanrovo.Framework.Enums.Customer.Program;

namespace Lanrovo.ApiServer;

/// <summary>The data file. Model-typed parts use the app's own API models.</summary>
public class SampleData
{
    public List<Theater> Theaters { get; set; } = new();
    public List<Movie> Movies { get; set; } = new();
    public List<ShowTemplate> Showtimes { get; set; } = new();
    public Dictionary<string, List<PrintAttribute>> PrintAttributes { get; set; } = new();
    public Dictionary<string, decimal> PrintUpcharges { get; set; } = new();
    public Dictionary<DayOfWeek, Discount> Discounts { get; set; } = new();
    public List<TicketPricev2> TicketPrices { get; set; } = new();
    public List<ConcessionItem> Concessions { get; set; } = new();
    public List<LoyaltyReward> Rewards { get; set; } = new();
    public List<int> FeaturedRewardIds { get; set; } = new();
    public List<WebRoutes.SampleOrder> Orders { get; set; } = new();
    public List<PlanData> Plans { get; set; } = new();
    public List<GiftCard> GiftCards { get; set; } = new();
    public GiftCardContent GiftCardContent { get; set; }
    public Dictionary<string, List<Faq>> Faqs { get; set; } = new(StringComparer.OrdinalIgnoreCase);
    public List<ConfigSetting> Settings { get; set; } = new();
    public Dictionary<MobileGenericMessageKey, Message> GenericMessages { get; set; } = new();
    public List<PromoAd> Promos { get; set; } = new();
    public Bulletin Bulletin { get; set; }
    public Dictionary<int, Bulletin> MovieBulletins { get; set; } = new();
    public Dictionary<int, List<Bulletin>> TheaterBulletins { get; set; } = new();
    public List<CityStateLocation> Places { get; set; } = new();
    public List<APIContentPage> ContentPages { get; set; } = new();
    public Dictionary<string, string> Pages { get; set; } = new(StringComparer.OrdinalIgnoreCase);
    public List<string> MovieCategories { get; set; } = new();
    public List<int> FeaturedMovieIds { get; set; } = new();
    public List<string> PointRules { get; set; } = new();
    public List<SubscriptionRoutes.SampleMember> Members { get; set; } = new();
    public List<Lanrovo.Mobile.Services.Iterable.Responses.Message> InAppMessages { get; set; } = new();
    public int SignUpBonusPoints { get; set; }
    public int PointsPerDollar { get; set; }
    public int SocialSharePoints { get; set; }
    public decimal OnlineFee { get; set; }
    public decimal TaxRate { get; set; }
    public decimal AddOnTicketAmount { get; set; }
    public int PauseMonths { get; set; } = 1;
    public double NearbyMiles { get; set; } = 30;
    public int GoNowMinutes { get; set; } = 120;
}

/// <summary>One movie at one theater in one print type, repeated at the same times each day.</summary>
public class ShowTemplate
{
    public int TheaterId { get; set; }
    public int MovieId { get; set; }
    public string PrintTypeName { get; set; } = "Standard";
    public List<string> Times { get; set; } = new();
    public int FirstDay { get; set; }
    public int Days { get; set; } = 7;
    public int TotalSeats { get; set; } = 100;
    public int Auditorium { get; set; } = 1;
    public bool IsVR { get; set; }
    public ReservedSeatingDisplayType Seating { get; set; } = ReservedSeatingDisplayType.ReservedSeating;
}

public class PlanData
{
    public PlanType PlanType { get; set; }
    public ClubProgram Program { get; set; }
    public int ProductId { get; set; }
    public string PlanName { get; set; }
    public string PriceLabel { get; set; }
    public decimal Price { get; set; }
    public int Months { get; set; } = 1;
    public int Credits { get; set; }
    public List<string> Benefits { get; set; } = new();
}

public class Show
{
    public int Id, TheaterId, MovieId, TotalSeats, Sold, Auditorium;
    public string PrintTypeName;
    public DateTime Start;
    public bool IsVR;
    public ReservedSeatingDisplayType Seating;
}

public class Member
{
    public Customer Profile;
    public string Password;
    public int FailedSignIns, Points;
    public DateTime? LockedUntil;
    public List<LoyaltyAccumulation> Accumulations = new();
    public List<LoyaltyRedemption> Redemptions = new();
    public List<int> WatchList = new();
    public List<GiftCard> GiftCards = new();
    public List<VerifiedDevice> Devices = new();
    public Dictionary<AddressType, Address> Addresses = new();
    public PaymentMethod Card;
    public bool? EmailSubscriber;
    public string Code;
    public DateTime CodeExpires;
    public int CodeFailures;
    public Dictionary<int, int> Shares = new();
    public CustomerAccountStatus Club = CustomerAccountStatus.CreateDefault();
    public PlanType Plan;
    /// <summary>A plan change waiting for the next billing date.</summary>
    public PlanType? NextPlan;
    public DateTime? ActivatedAt;
    public List<SubscriptionCreditHistoryItem> Credits = new();
    public ChangePlanConfirmation LastPlanChange;
    public List<StoreCredit> StoreCredits = new();
}

public class Session
{
    public string Token, DeviceId;
    public int CustomerId;
    public DateTime Expires;
    public bool DeviceVerified;
}

public class Order
{
    public long Cnum;
    public int CustomerId, ShowId, Points;
    public string Email;
    public bool UsedCredit;
    public TicketConfirmation Ticket;
    public ConcessionConfirmation Concession;
    public SubscriptionConfirmation Plan;
    public PurchaseConfirmation Any => (PurchaseConfirmation)Ticket ?? (PurchaseConfirmation)Concession ?? Plan;
}

public static class Store
{
    public static SampleData Data;
    public static List<Show> Shows = new();
    public static Dictionary<int, Member> Members = new();
    public static Dictionary<string, Session> Sessions = new();
    public static Dictionary<long, Order> Orders = new();
    public static Dictionary<string, MobileRegistration> Devices = new();
    public static TimeSpan TokenLifetime = TimeSpan.FromDays(1);
    public static int NextId = 1000;
    static readonly Random Rng = new();

    public static void Load(string path)
    {
        Data = JsonConvert.DeserializeObject<SampleData>(File.ReadAllText(path));
        // Showtimes are laid out from today on, so the sample never goes stale; they are theater-local times.
        for (int t = 0; t < Data.Showtimes.Count; t++)
        {
            var s = Data.Showtimes[t];
            for (int d = 0; d < s.Days; d++)
                for (int k = 0; k < s.Times.Count; k++)
                    Shows.Add(new Show
                    {
                        Id = (t + 1) * 10000 + d * 100 + k + 1,
                        TheaterId = s.TheaterId, MovieId = s.MovieId, PrintTypeName = s.PrintTypeName,
                        Start = DateTime.SpecifyKind(DateTime.Today.AddDays(s.FirstDay + d).Add(TimeSpan.Parse(s.Times[k])), DateTimeKind.Unspecified),
                        TotalSeats = s.TotalSeats, Auditorium = s.Auditorium, IsVR = s.IsVR, Seating = s.Seating
                    });
        }
    }

    public static int NewId() => ++NextId;
    public static long NewCnum() { long n; do n = Rng.NextInt64(100000000, 999999999); while (Orders.ContainsKey(n)); return n; }
    public static string NewCode(int digits) => string.Concat(Enumerable.Range(0, digits).Select(_ => Rng.Next(10)));
    public static T Clone<T>(object o) => o == null ? default : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(o));

    public static Theater Theater(int id) => Data.Theaters.FirstOrDefault(t => t.Id == id);
    public static Movie Movie(int id) => Data.Movies.FirstOrDefault(m => m.LanrovoId == id);
    public static Show Show(int id) => Shows.FirstOrDefault(s => s.Id == id);
    public static Member ByEmail(string email) => Members.Values.FirstOrDefault(m => string.Equals(m.Profile.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
    public static string Slug(string s) => System.Text.RegularExpressions.Regex.Replace((s ?? "").ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');

    /// <summary>Shows that have not started yet (or any, when <paramref name="upcoming"/> is false).</summary>
    public static IEnumerable<Show> Upcoming(bool upcoming = true) => Shows.Where(s => !upcoming || s.Start > DateTime.Now);

    public static BasicTheater Basic(Theater t, double distance = 0)
    {
        var b = Clone<BasicTheater>(t);
        b.Distance = Math.Round(distance, 1);
        return b;
    }

    /// <summary>Great-circle distance in miles.</summary>
    public static double Miles(double lat1, double lon1, double lat2, double lon2)
    {
        double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
        double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 3958.8 * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }

    /// <summary>Theaters within <paramref name="radius"/> miles of a point, nearest first.</summary>
    public static List<(Theater T, double D)> Near(double lat, double lon, double radius) =>
        Data.Theaters.Select(t => (T: t, D: Miles(lat, lon, t.Latitude, t.Longitude)))
            .Where(x => x.D <= radius).OrderBy(x => x.D).ToList();

    /// <summary>A zip code, "City, ST" or city name as a place; theaters' own zips and cities count too.</summary>
    public static CityStateLocation Locate(string q)
    {
        q = (q ?? "").Trim();
        if (q.Length == 0 || q == "-") return null;
        var parts = q.Split(',', StringSplitOptions.TrimEntries);
        bool Match(string zip, string city, string state) =>
            string.Equals(zip, q, StringComparison.OrdinalIgnoreCase)
            || (string.Equals(city, parts[0], StringComparison.OrdinalIgnoreCase)
                && (parts.Length < 2 || string.Equals(state, parts[1], StringComparison.OrdinalIgnoreCase)));
        return Data.Places.FirstOrDefault(p => Match(p.Zip, p.City, p.State))
            ?? Data.Theaters.Where(t => Match(t.ZipCode, t.City, t.StateAbbreviation))
                .Select(t => new CityStateLocation { City = t.City, State = t.StateAbbreviation, Zip = t.ZipCode, Latitude = t.Latitude, Longitude = t.Longitude })
                .FirstOrDefault();
    }

    public static bool Verified(Member m, string deviceId) => !m.Profile.MFAEnrolled || m.Devices.Any(d => d.DeviceId == deviceId);

    public static CustomerTokenModel NewSession(Member m, string deviceId)
    {
        var s = new Session
        {
            Token = Guid.NewGuid().ToString("N"),
            CustomerId = m.Profile.Id, DeviceId = deviceId ?? "",
            Expires = DateTime.UtcNow.Add(TokenLifetime), DeviceVerified = Verified(m, deviceId ?? "")
        };
        Sessions[s.Token] = s;
        var d = m.Devices.FirstOrDefault(x => x.DeviceId == s.DeviceId);
        if (d != null) d.LastLogin = DateTime.UtcNow;
        return TokenModel(m, s);
    }

    public static CustomerTokenModel TokenModel(Member m, Session s)
    {
        var c = Clone<BasicCustomer>(m.Profile);
        c.MFADeviceVerificationRequired = !s.DeviceVerified;
        c.SubscriptionsAccountStatus = m.Club.AccountStatus;
        return new CustomerTokenModel { Token = s.Token, TokenExpireDate = s.Expires, Customer = c };
    }

    /// <summary>Adds (or with negative points, takes) loyalty points and records why.</summary>
    public static LoyaltyAccumulation AddPoints(Member m, int points, AccumulationType type, string name, int? theaterId = null, string image = null)
    {
        m.Points += points;
        var a = new LoyaltyAccumulation
        {
            Id = NewId(), CustomerId = m.Profile.Id, Type = type, Name = name, Detail = name, Date = DateTime.Now, Points = points,
            TheaterId = theaterId, TheaterName = theaterId == null ? null : Theater(theaterId.Value)?.Name, MovieImageUrl = image,
            ResultCode = AddLoyaltyPointsResultType.AllPointsAdded, IsRefunded = type == AccumulationType.WebPurchaseRefund
        };
        m.Accumulations.Add(a);
        return a;
    }

    /// <summary>Sends a one-time code: there is no mail or SMS here, so it is printed for the person at the console.</summary>
    public static void SendCode(Member m, string via)
    {
        m.Code = NewCode(6);
        m.CodeExpires = DateTime.UtcNow.AddMinutes(10);
        m.CodeFailures = 0;
        Console.WriteLine($"[MFA] code for customer {m.Profile.Id} ({m.Profile.Email}) by {via} to {(via == "SMS" ? m.Profile.Phone : m.Profile.Email)}: {m.Code}");
    }

    public static PlanData PlanOf(Member m) => Data.Plans.FirstOrDefault(p => p.PlanType == m.Plan);

    /// <summary>Keeps the profile's copy of the membership status in step with the membership.</summary>
    public static void SyncClub(Member m)
    {
        m.Profile.SubscriptionsAccountStatus = m.Club.AccountStatus;
        var plan = PlanOf(m);
        m.Club.Program = m.Club.AccountStatus == AccountStatus.NonMember || plan == null ? ClubProgram.MovieFan : plan.Program;
        m.Club.SubscriptionTierName = plan?.PlanName;
    }
}
