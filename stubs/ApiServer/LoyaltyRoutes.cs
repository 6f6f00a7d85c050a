// Stand-in for the app's mobile API server: the routes of LoyaltyClient (Base/Loyalty/) and the
// member's badges and tier progress web pages. The loyalty id the app sends is the customer id.
// Rewards come from the data file; points, redemptions and shares are kept per customer.
namespace Lanrovo.ApiServer;

public static class LoyaltyRoutes
{
    const string L = "Base/Loyalty/";

    static readonly RewardType[] CodeTypes =
        { RewardType.OnlineCode, RewardType.PhysicalPickup, RewardType.Tickets, RewardType.XDReward, RewardType.Upgrade3DReward, RewardType.DBoxReward };

    static bool Live(LoyaltyReward r, int platform)
    {
        var flag = platform switch { 1 => PlatformsAvailable.iPhone, 2 => PlatformsAvailable.Android, 3 => PlatformsAvailable.WindowsPhone, 4 => PlatformsAvailable.WindowsApp, _ => PlatformsAvailable.None };
        return !r.Disabled && r.StartDate <= DateTime.Now && (r.EndDate == default || r.EndDate >= DateTime.Now)
            && (r.Platforms == PlatformsAvailable.None || flag == PlatformsAvailable.None || r.Platforms.HasFlag(flag));
    }

    static IEnumerable<LoyaltyReward> Rewards(int platform) => Store.Data.Rewards.Where(r => Live(r, platform)).OrderBy(r => r.Rank);

    /// <summary>A reward as this customer sees it: unlocked by points, redeemed, redeemable again.</summary>
    public static LoyaltyCustomerReward For(Member m, LoyaltyReward r)
    {
        var c = Store.Clone<LoyaltyCustomerReward>(r);
        var mine = m.Redemptions.Where(x => x.Reward.Id == r.Id).OrderBy(x => x.Date).ToList();
        var last = mine.LastOrDefault();
        c.HasBeenRedeemed = mine.Count > 0;
        c.CanRedeemAgain = r.MaxUserRedemptions <= 0 || mine.Count < r.MaxUserRedemptions;
        c.RemainingRewardRedemeptions = r.MaxUserRedemptions <= 0 ? 99 : r.MaxUserRedemptions - mine.Count;
        c.HasBeenUnlocked = m.Points >= r.RequiredPoints;
        c.IsOutOfQuantity = r.OutOfQuantityStatus != 0;
        c.DateRedeemed = last?.Date ?? default;
        c.PointsRedeemed = mine.Sum(x => x.Points);
        c.LoyaltyRedemptionId = last?.Id;
        c.RedeemedQuantity = mine.Count;
        c.OnlineCode = last?.Reward.OnlineCode ?? r.OnlineCode;
        c.PrefixOnlineCode = r.OnlineCode;
        c.PreviousRedemptions = mine.Select(x => x.Date.ToString("MMM d, yyyy")).ToList();
        c.Status = !c.CanRedeemAgain ? RewardStatusType.AlreadyRedeemed : RewardStatusType.Redeemable;
        c.ProgressSteps = new() { new LoyaltyProgressStep { Name = "Points", Value = $"{Math.Min(m.Points, r.RequiredPoints)}/{r.RequiredPoints}", IsComplete = c.HasBeenUnlocked } };
        return c;
    }

    static LoyaltyCustomerRewardMini Mini(Member m, LoyaltyReward r) => Store.Clone<LoyaltyCustomerRewardMini>(For(m, r));

    static List<LoyaltyCategory> Categories(IEnumerable<LoyaltyReward> rewards) =>
        rewards.SelectMany(r => r.Categories).GroupBy(c => c.Name).Select(g => g.First()).OrderBy(c => c.DisplayOrder).ToList();

    static LoyaltyRewardMini MiniList(Member m, IEnumerable<LoyaltyReward> rewards) =>
        new() { Categories = Categories(rewards), RewardMinis = rewards.Select(r => Mini(m, r)).ToList() };

    static IEnumerable<LoyaltyReward> Available(Member m, int platform) => Rewards(platform).Where(r => For(m, r).CanRedeemAgain);
    static IEnumerable<LoyaltyReward> Redeemed(Member m, int platform) =>
        Store.Data.Rewards.Where(r => m.Redemptions.Any(x => x.Reward.Id == r.Id)).OrderByDescending(r => m.Redemptions.Where(x => x.Reward.Id == r.Id).Max(x => x.Date));

    /// <summary>Takes the reward's points when the customer has them; otherwise the result says why not.</summary>
    static LoyaltyRedemptionResult Redeem(Member m, int rewardId, int theaterId, int quantity, Address ship, CustomerSweepstakesEntry entry)
    {
        static LoyaltyRedemptionResult Fail(LoyaltyRedemptionResultType t, string detail) => new() { Result = t, ResultDetail = detail };
        var r = Store.Data.Rewards.FirstOrDefault(x => x.Id == rewardId);
        if (r == null || r.Disabled || r.StartDate > DateTime.Now) return Fail(LoyaltyRedemptionResultType.RedemptionFailedInvalidRewardId, "That reward is not available.");
        if (r.EndDate != default && r.EndDate < DateTime.Now) return Fail(LoyaltyRedemptionResultType.RedemptionFailedExpiredReward, "That reward has ended.");
        if (!For(m, r).CanRedeemAgain) return Fail(LoyaltyRedemptionResultType.RedemptionFailedMaxRedemptionsReached, "You have redeemed this reward as many times as allowed.");
        int cost = r.RequiredPoints * Math.Max(1, quantity);
        if (m.Points < cost) return Fail(LoyaltyRedemptionResultType.RedemptionFailedNotEnoughPoints, $"You need {cost - m.Points} more points for this reward.");
        m.Points -= cost;
        var theater = Store.Theater(theaterId);
        var red = new LoyaltyRedemption
        {
            Id = Store.NewId(), CustomerId = m.Profile.Id, Date = DateTime.Now, Points = cost, PointBalance = m.Points, Name = r.Name,
            TheaterId = theater?.Id, TheaterName = theater?.Name, ShippingAddress = ship, SweepstakesEntry = entry, Reward = For(m, r)
        };
        if (CodeTypes.Contains(r.Type)) red.Reward.OnlineCode = (r.OnlineCode ?? "LR") + Store.NewCode(8);
        m.Redemptions.Add(red);
        red.Reward = For(m, r);
        return new LoyaltyRedemptionResult { Result = LoyaltyRedemptionResultType.RedemptionSuccess, ResultDetail = $"{r.Name} redeemed for {cost} points.", Redemption = red };
    }

    static LoyaltyAddPointsResult Share(Member m, int rewardId, bool add)
    {
        var r = Store.Data.Rewards.FirstOrDefault(x => x.Id == rewardId);
        static LoyaltyAddPointsResult None(AddLoyaltyPointsResultType t, string text) =>
            new() { Result = t, LoyaltyResultMessage = new LoyaltyResultMessage { Caption = "Share", Message = text } };
        if (r == null || !r.AllowSharing) return None(AddLoyaltyPointsResultType.NoPointsAddedDueToError, "This reward earns no points for sharing.");
        if (!m.Profile.OptedIntoLoyaltyProgram) return None(AddLoyaltyPointsResultType.NoPointsAddedNotOptedIn, "Join Movie Rewards to earn points.");
        if (m.Shares.GetValueOrDefault(rewardId) >= Math.Max(1, r.MaxShares)) return None(AddLoyaltyPointsResultType.NoPointsAddedMaxSharesCapReached, "You have already earned the points for sharing this.");
        int points = Store.Data.SocialSharePoints;
        if (add)
        {
            m.Shares[rewardId] = m.Shares.GetValueOrDefault(rewardId) + 1;
            Store.AddPoints(m, points, AccumulationType.SocialMediaShare, "Shared " + r.Name);
        }
        return new LoyaltyAddPointsResult
        {
            Result = AddLoyaltyPointsResultType.AllPointsAdded, PointsAdded = points,
            LoyaltyResultMessage = new LoyaltyResultMessage { Caption = "Share", Message = add ? $"{points} points added." : $"Share to earn {points} points." }
        };
    }

    static IEnumerable<T> Page<T, K>(IEnumerable<T> items, Func<T, K> key, int skip, int take, bool desc) =>
        (desc ? items.OrderByDescending(key) : items.OrderBy(key)).Skip(skip).Take(take);

    /// <summary>Points expire a year after the last activity.</summary>
    static (int Points, DateTime Date) Expiring(Member m)
    {
        var last = m.Accumulations.Select(a => a.Date).Concat(m.Redemptions.Select(r => r.Date)).DefaultIfEmpty(DateTime.Now).Max();
        var date = last.Date.AddYears(1);
        return (date <= DateTime.Today.AddDays(30) ? m.Points : 0, date);
    }

    static List<(LoyaltyAccumulation A, LoyaltyRedemption R, DateTime Date, int Delta)> Transactions(Member m) =>
        m.Accumulations.Select(a => (A: a, R: (LoyaltyRedemption)null, Date: a.Date, Delta: a.Points))
            .Concat(m.Redemptions.Select(r => (A: (LoyaltyAccumulation)null, R: r, Date: r.Date, Delta: -r.Points))).OrderBy(x => x.Date).ToList();

    // The member's web pages (badges, tier progress) that the app's web view opens with the signed-in
    // member's headers: CMSTAG names the session. Without a live session the page asks to sign in.
    internal const int PlatinumTickets = 30, PlatinumVisits = 20;

    static string E(object s) => System.Net.WebUtility.HtmlEncode(s?.ToString() ?? "");

    static IResult Page(HttpContext c, string title, Func<Member, string> body)
    {
        var m = Api.SessionOf(c) is Session s ? Store.Members.GetValueOrDefault(s.CustomerId) : null;
        return Results.Content($"<!DOCTYPE html><html><head><meta name=\"viewport\" content=\"width=device-width\"><title>{E(title)}</title></head><body><h1>{E(title)}</h1>"
            + (m == null ? $"<p>Sign in to the app to see your {E(title.ToLowerInvariant())}.</p>" : body(m)) + "</body></html>", "text/html", System.Text.Encoding.UTF8);
    }

    /// <summary>The member's ticket orders this year that were not refunded, oldest first.</summary>
    static List<Order> TicketOrders(Member m, int year = 0) => Store.Orders.Values
        .Where(o => o.CustomerId == m.Profile.Id && o.Ticket != null && !o.Ticket.IsRefund && o.Ticket.TransactionDate.Year == (year == 0 ? DateTime.Today.Year : year))
        .OrderBy(o => o.Ticket.TransactionDate).ToList();

    /// <summary>The tickets and the visits (shows) of the member's ticket orders of a year (this year by default).</summary>
    internal static (int Tickets, int Visits) Counts(Member m, int year = 0)
    {
        var tickets = TicketOrders(m, year);
        return (tickets.Sum(o => o.Ticket.Showtimes.Sum(s => s.Tickets.Sum(t => t.Quantity))), tickets.Select(o => o.ShowId).Distinct().Count());
    }

    static string Tier(Member m) => m.Club.HasSubscriptionMembership ? Store.PlanOf(m)?.PlanName : "Movie Rewards Member";

    static string Badges(Member m)
    {
        var tickets = TicketOrders(m);
        var visits = tickets.GroupBy(o => o.ShowId).Select(g => g.First().Ticket.TransactionDate).ToList();
        var food = Store.Orders.Values.Where(o => o.CustomerId == m.Profile.Id && o.Concession != null && !o.Concession.IsRefund).Select(o => o.Concession.TransactionDate).DefaultIfEmpty().Min();
        var badges = new (string Name, string Rule, DateTime? Earned)[]
        {
            ("First Show", "Buy tickets in the app.", tickets.FirstOrDefault()?.Ticket.TransactionDate),
            ("Regular", "Go to the movies 5 times this year.", visits.Count >= 5 ? visits[4] : null),
            ("Snack Run", "Order food and drinks in the app.", food == default ? null : (DateTime?)food),
            ("First Reward", "Redeem a reward.", m.Redemptions.Count > 0 ? m.Redemptions.Min(r => r.Date) : null),
            ("Movie Club", "Join Movie Club.", m.Club.HasSubscriptionMembership ? m.ActivatedAt : null)
        };
        return $"<p>{E(Tier(m))}: {badges.Count(b => b.Earned != null)} of {badges.Length} badges earned</p><ul>"
            + string.Concat(badges.Select(b => $"<li><b>{b.Name}</b>: " + (b.Earned is DateTime d ? $"earned {d:MMM d, yyyy}" : "not earned yet. " + b.Rule) + "</li>")) + "</ul>";
    }

    static string TierProgress(Member m, bool visits, string theme)
    {
        var counts = Counts(m);
        int done = visits ? counts.Visits : counts.Tickets;
        int need = visits ? PlatinumVisits : PlatinumTickets;
        string unit = visits ? "visits" : "tickets";
        string head = $"<p>Your tier: {E(Tier(m))}</p><p>Points: {m.Points}</p><p><a href=\"?tab=1&amp;theme={E(theme)}\">Tickets</a> | <a href=\"?tab=2&amp;theme={E(theme)}\">Visits</a></p>";
        if (!m.Club.HasSubscriptionMembership) return head + "<p>Join Movie Club to start earning toward Movie Club Platinum.</p>";
        return head + $"<p>{Math.Min(done, need)} of {need} {unit} this year</p>"
            + (done >= need ? "<p>You reached Movie Club Platinum.</p>" : $"<p>{need - done} more {unit} to reach Movie Club Platinum.</p>");
    }

    public static void Map(WebApplication app)
    {
        app.MapGet("/loyalty-badges/mobile", (HttpContext c) => Page(c, "Badges", Badges));
        app.MapGet("/movie-rewards/tier-progress/mobile", (HttpContext c) => Page(c, "Tier Progress", m => TierProgress(m, c.Request.Query["tab"] == "2", c.Request.Query["theme"])));
        app.MapGet(L + "Summaryv4/{id}/{platform}/{availCount}/{redeemCount}", (HttpContext c, int id, int platform, int availCount, int redeemCount) => Api.Signed(c, id, m => Api.Ok(new LoyaltySummaryMini
        {
            PointsAvailable = m.Points, TotalRedeemedRewardsCount = m.Redemptions.Count,
            AvailableRewards = Available(m, platform).Take(availCount).Select(r => Mini(m, r)).ToList(),
            RedeemedRewards = Redeemed(m, platform).Take(redeemCount).Select(r => Mini(m, r)).ToList()
        })));
        app.MapGet(L + "AvailableRewardsMinified/{id}/{platform}/{count}", (HttpContext c, int id, int platform, int count) =>
            Api.Signed(c, id, m => Api.Ok(MiniList(m, Available(m, platform).Take(count).ToList()))));
        app.MapGet(L + "RedeemedRewardsMinified/{id}/{platform}/{count}", (HttpContext c, int id, int platform, int count) =>
            Api.Signed(c, id, m => Api.Ok(MiniList(m, Redeemed(m, platform).Take(count).ToList()))));
        // A guest (id -1, signed out) sees the featured rewards as a customer with no points or redemptions.
        IResult Featured(Member m, int platform, int count) =>
            Api.Ok(Available(m, platform).Where(r => Store.Data.FeaturedRewardIds.Contains(r.Id)).OrderBy(r => Store.Data.FeaturedRewardIds.IndexOf(r.Id))
                .Take(count).Select(r => Mini(m, r)).ToList());
        app.MapGet(L + "FeaturedRewardsMini/{id}/{platform}/{count}", (HttpContext c, int id, int platform, int count) =>
            id > 0 ? Api.Signed(c, id, m => Featured(m, platform, count)) : Featured(new Member { Profile = new Customer() }, platform, count));
        app.MapPost(L + "RedeemRewardv2/{id}/{rewardId}/{theaterId}", (HttpContext c, int id, int rewardId, int theaterId) =>
            Api.Signed(c, id, m => Api.Ok(Redeem(m, rewardId, theaterId, 1, null, null))));
        app.MapPost(L + "RedeemShippableReward", (HttpContext c) =>
        {
            var r = Api.Body<RedeemShippableRewardRequest>(c);
            if (r?.ShippingAddress == null || string.IsNullOrWhiteSpace(r.ShippingAddress.AddressLine1)) return Api.Err(400, ErrorCodeType.InputValidationFailure, "A shipping address is needed.");
            return Api.Signed(c, r.CustomerId, m =>
            {
                var result = Redeem(m, r.RewardId, 0, r.QuantityRedeemed, r.ShippingAddress, null);
                if (result.Result == LoyaltyRedemptionResultType.RedemptionSuccess && r.SaveShippingAddress) m.Addresses[AddressType.Shipping] = r.ShippingAddress;
                return Api.Ok(result);
            });
        });
        app.MapPost(L + "RedeemSweepstakesReward", (HttpContext c) =>
        {
            var r = Api.Body<RedeemSweepstakesRewardRequest>(c);
            if (r?.CustomerSweepstakesEntry == null) return Api.Err(400, ErrorCodeType.InputValidationFailure, "The entry details are needed.");
            return Api.Signed(c, r.CustomerId, m => Api.Ok(Redeem(m, r.RewardId, 0, 1, null, r.CustomerSweepstakesEntry)));
        });
        app.MapGet(L + "GetSocialSharingPoints/{id}/{rewardId}/{network}", (HttpContext c, int id, int rewardId, int network) => Api.Signed(c, id, m => Api.Ok(Share(m, rewardId, false))));
        app.MapPost(L + "AddSocialSharingPoints/{id}/{rewardId}/{network}", (HttpContext c, int id, int rewardId, int network) => Api.Signed(c, id, m => Api.Ok(Share(m, rewardId, true))));
        app.MapGet(L + "GetLoyaltyCustomerReward/{id}/{rewardId}", (HttpContext c, int id, int rewardId) => Api.Signed(c, id, m =>
            Store.Data.Rewards.FirstOrDefault(r => r.Id == rewardId) is LoyaltyReward r ? Api.Ok(For(m, r)) : Api.NotFound("The reward")));
        app.MapGet(L + "GetCustomerLoyaltyReward/{id}/{rewardId}", (HttpContext c, int id, int rewardId) => Api.Signed(c, id, m =>
            Store.Data.Rewards.FirstOrDefault(r => r.Id == rewardId) is LoyaltyReward r ? Api.Ok(new LoyaltyRewardInfo { PointsAvailable = m.Points, Reward = For(m, r) }) : Api.NotFound("The reward")));
        app.MapGet(L + "GetRewardRedemptionHistory/{id}/{rewardId}", (HttpContext c, int id, int rewardId) =>
            Api.Signed(c, id, m => Api.Ok(m.Redemptions.Where(r => r.Reward.Id == rewardId).OrderByDescending(r => r.Date).ToList())));
        app.MapGet(L + "GetCustomerLoyaltyRedemption/{id}/{rewardId}/{redemptionId}", (HttpContext c, int id, int rewardId, int redemptionId) => Api.Signed(c, id, m =>
            m.Redemptions.FirstOrDefault(r => r.Id == redemptionId && r.Reward.Id == rewardId) is LoyaltyRedemption r ? Api.Ok(r) : Api.NotFound("The redemption")));
        app.MapGet(L + "AccumulationHistory/{id}/{skip}/{take}/{desc}", (HttpContext c, int id, int skip, int take, bool desc) => Api.Signed(c, id, m => Api.Ok(new LoyaltyAccumulationHistory
        {
            AccumulationsCount = m.Accumulations.Count, AccumulationHistory = Page(m.Accumulations, a => a.Date, skip, take, desc).ToList()
        })));
        app.MapGet(L + "RedemptionHistory/{id}/{skip}/{take}/{desc}", (HttpContext c, int id, int skip, int take, bool desc) => Api.Signed(c, id, m => Api.Ok(new LoyaltyRedemptionHistory
        {
            RedemptionsCount = m.Redemptions.Count, RedemptionHistory = Page(m.Redemptions, r => r.Date, skip, take, desc).ToList()
        })));
        app.MapGet(L + "GetPointsHistory/{id}/{skip}/{take}/{desc}", (HttpContext c, int id, int skip, int take, bool desc) => Api.Signed(c, id, m => Api.Ok(new PointsHistory
        {
            LoyaltyTransactions = Page(Transactions(m), x => x.Date, skip, take, desc).Select(x => new LoyaltyTransaction
            {
                IsAccumulation = x.A != null, IsRedemption = x.R != null, EventDate = x.Date,
                LoyaltyAccumulation = x.A ?? new LoyaltyAccumulation(), LoyaltyRedemption = x.R ?? new LoyaltyRedemption()
            }).ToList()
        })));
        app.MapGet(L + "GetPointsHistoryMinified/{id}/{skip}/{take}/{desc}", (HttpContext c, int id, int skip, int take, bool desc) => Api.Signed(c, id, m =>
        {
            int total = 0;
            var all = Transactions(m).Select(x => (x.A, x.R, x.Date, Total: total += x.Delta)).ToList();
            return Api.Ok(new PointsHistoryMini
            {
                LoyaltyTransactions = Page(all, x => x.Date, skip, take, desc).Select(x => new LoyaltyTransactionMini
                {
                    IsAccumulation = x.A != null, IsRedemption = x.R != null, RunningTotal = x.Total,
                    LoyaltyAccumulation = Store.Clone<LoyaltyAccumulationMini>(x.A),
                    LoyaltyRedemption = x.R == null ? null : new LoyaltyRedemptionMini
                    {
                        Id = x.R.Id, CustomerId = x.R.CustomerId, Date = x.R.Date, Points = x.R.Points, TheaterId = x.R.TheaterId, TheaterName = x.R.TheaterName,
                        Name = x.R.Name, PointBalance = x.R.PointBalance, IsCouponUsed = x.R.IsCouponUsed, CouponUsedDate = x.R.CouponUsedDate,
                        ImageUrl = x.R.Reward.ImageUrl, Reward = Store.Clone<LoyaltyCustomerRewardMini>(x.R.Reward)
                    }
                }).ToList()
            });
        }));
        app.MapGet(L + "GetPointSummary/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            var (points, date) = Expiring(m);
            return Api.Ok(new PointsSummary
            {
                CustomerId = m.Profile.Id, PointBalance = m.Points, Rules = Store.Data.PointRules, ExpiringPoints = points,
                ExpiringPointsMessage = points > 0 ? $"{points} points expire on {date:MMM d, yyyy}." : null
            });
        }));
        app.MapGet(L + "GetPointExpirationInfo/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            var (points, date) = Expiring(m);
            return Api.Ok(new PointsExpirationInfo { PointsToExpire = points, ExpirationDate = date, PointsExpirationRules = Store.Data.PointRules });
        }));
        app.MapGet(L + "GetYourCouponRewardsMinified/{id}/{platform}", (HttpContext c, int id, int platform) => Api.Signed(c, id, m =>
            Api.Ok(m.Redemptions.Where(r => !r.IsCouponUsed && CodeTypes.Contains(r.Reward.Type)).OrderByDescending(r => r.Date)
                .Select(r => Store.Clone<LoyaltyCustomerRewardMini>(r.Reward)).ToList())));
        app.MapGet(L + "ProgressbarMinifiedRewards/{id}/{platform}", (HttpContext c, int id, int platform) =>
            Api.Signed(c, id, m => Api.Ok(Available(m, platform).OrderBy(r => r.RequiredPoints).Select(r => Mini(m, r)).ToList())));
    }
}
