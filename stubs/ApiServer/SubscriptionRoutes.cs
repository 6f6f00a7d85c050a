// Stand-in for the app's mobile API server: the routes of SubscriptionsClient (Base/Subscriptions/).
// The membership (status, plan, pause, credits) lives on the customer; sign-up and cancel happen on
// the web pages of WebRoutes, change, pause and resume here. No money is taken: a renewal that comes
// due is answered unpaid, which starts the courtesy period (forced pause) with a failed payment.
// A scheduled pause runs from its start date to its end date. Members' tier (Movie Club Platinum)
// comes from their tickets and visits of the year, counted as the tier progress page counts them.
// The data file's "Members" are sample customers who joined earlier, dated from today.
using Lanrovo.Framework.Enums.Subscriptions;
using MembershipAction = Lanrovo.Framework.Enums.Subscriptions.Action;

namespace Lanrovo.ApiServer;

public static class SubscriptionRoutes
{
    const string S = "Base/Subscriptions/";
    /// <summary>Days after a failed renewal in which billing may still be delayed.</summary>
    const int CourtesyDays = 14;

    public class SampleMember
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PostalCode { get; set; }
        public string Card { get; set; }
        public PlanType Plan { get; set; }
        /// <summary>The next billing date in days from today; 0 or less: the renewal has come due.</summary>
        public int NextBillingInDays { get; set; }
        /// <summary>A plan change asked for earlier, waiting for the next billing date.</summary>
        public PlanType? NextPlan { get; set; }
        /// <summary>A pause asked for earlier, from the next billing date (running when that date has come).</summary>
        public bool Pause { get; set; }
    }

    static void AddSampleMembers()
    {
        foreach (var s in Store.Data.Members)
        {
            var plan = Store.Data.Plans.FirstOrDefault(p => p.PlanType == s.Plan);
            if (plan == null || Store.ByEmail(s.Email) != null) continue;
            var billing = DateTime.Today.AddDays(s.NextBillingInDays);
            var joined = billing.AddMonths(-plan.Months);
            var m = new Member
            {
                Password = s.Password, Plan = plan.PlanType, NextPlan = s.NextPlan, ActivatedAt = joined,
                Profile = new Customer
                {
                    Id = Store.NewId(), FirstName = s.FirstName, LastName = s.LastName, Email = s.Email, PostalCode = s.PostalCode, ProfileUpdateDate = joined,
                    EnableLoyaltyProgram = true, OptedIntoLoyaltyProgram = true, HasAcceptedTerms = true, HasAcceptedPolicy = true, TermsDateUpdated = joined, PolicyDateUpdated = joined
                }
            };
            m.Card = new PaymentMethod { CustomerId = m.Profile.Id, CardType = "Visa", CardNumberMasked = "************" + s.Card[^4..] };
            m.Club.AccountStatus = AccountStatus.Active;
            m.Club.NextBillingDate = billing;
            for (int i = 0; i < plan.Credits; i++)
                m.Credits.Add(new SubscriptionCreditHistoryItem { CreditDescription = plan.PlanName + " credit", DateAvailable = joined, DateExpire = billing.AddMonths(2), AvailableUseCount = 1 });
            Store.Members[m.Profile.Id] = m;
            Store.SyncClub(m);
            if (s.Pause) Change(m, MembershipAction.PauseMembership);
            Renew(m);
        }
    }

    /// <summary>
    /// Charges an active membership's renewal once its billing date has come, on the plan a pending
    /// change moves it to. The stand-in's billing answers unpaid, so the payment fails and the
    /// membership enters the courtesy period: benefits stay, no credits arrive, and billing may be
    /// delayed once while the failure is recent.
    /// </summary>
    static void Renew(Member m)
    {
        var club = m.Club;
        // A scheduled pause starts on its start date, the billing date it was asked from, which moves
        // to the pause's end; at the end the membership is active again and that renewal comes due.
        if (club.HasPendingPause && club.AccountStatus == AccountStatus.Active && club.PauseStartDate <= DateTime.Today)
        {
            club.AccountStatus = AccountStatus.Paused;
            club.HasPendingPause = false;
            club.NextBillingDate = club.PauseEndDate ?? club.NextBillingDate;
            Store.SyncClub(m);
        }
        if (club.IsPaused && club.PauseEndDate <= DateTime.Today)
        {
            club.AccountStatus = AccountStatus.Active;
            club.PauseStartDate = club.PauseEndDate = null;
            Store.SyncClub(m);
        }
        if (club.AccountStatus != AccountStatus.Active || club.NextBillingDate > DateTime.Today) return;
        if (m.NextPlan is PlanType next)
        {
            m.Plan = next;
            m.NextPlan = null;
            Store.SyncClub(m);
        }
        var plan = Store.PlanOf(m);
        if (club.HasPendingPause || plan == null) return;
        club.AccountStatus = AccountStatus.CourtesyActive;
        club.PaymentStatus = PaymentStatus.InvalidCard;
        club.PaymentErrorDesc = $"Your {plan.PlanName} renewal of {plan.Price:$0.00} on {club.NextBillingDate:MMMM d, yyyy} could not be charged to {m.Card?.CardNumberMasked ?? "your card"}. Update your payment.";
        Store.SyncClub(m);
    }

    static bool InDelay(CustomerAccountStatus club) => club.AccountStatus == AccountStatus.CourtesyActive && club.PauseEndDate > DateTime.Today;

    /// <summary>Billing is delayed once, in the courtesy period, within CourtesyDays of the failed renewal.</summary>
    static bool DelayEligible(CustomerAccountStatus club) =>
        club.AccountStatus == AccountStatus.CourtesyActive && club.PauseStartDate == null && DateTime.Today <= club.NextBillingDate.AddDays(CourtesyDays);

    static string CourtesyMessage(Member m) => m.Club.AccountStatus != AccountStatus.CourtesyActive ? null : InDelay(m.Club)
        ? $"<p>Billing for your {Store.PlanOf(m)?.PlanName} membership is delayed until {m.Club.NextBillingDate:MMMM d, yyyy}. Your benefits continue; no new credits arrive until then.</p>"
        : $"<p>Your {Store.PlanOf(m)?.PlanName} membership is on hold: its renewal on {m.Club.NextBillingDate:MMMM d, yyyy} was not paid. Your benefits continue; no new credits arrive until it is.</p>";

    /// <summary>The plan the next billing charges: a pending change's, else the current one.</summary>
    static PlanData Billed(Member m) => Store.Data.Plans.FirstOrDefault(p => p.PlanType == m.NextPlan) ?? Store.PlanOf(m);

    static string PendingChange(Member m) => Store.Data.Plans.FirstOrDefault(p => p.PlanType == m.NextPlan) is PlanData next
        ? $"Your plan changes to {next.PlanName} ({next.Price:$0.00}{next.PriceLabel}) on {m.Club.NextBillingDate:MMM d, yyyy}, your next billing date." : null;

    /// <summary>
    /// Asks for another plan from the next billing date (the change waits until then), or for the
    /// current plan, which drops a pending change.
    /// </summary>
    internal static ChangePlanConfirmation ChangePlan(Member m, PlanData plan)
    {
        var current = Store.PlanOf(m);
        static ChangePlanConfirmation No(string text) => new() { Success = false, ChangePlanConfirmationHeader = "No change", ChangePlanConfirmationText = text };
        // A membership in the courtesy period has no billing date to wait for until it is paid.
        if (m.Club.AccountStatus != AccountStatus.Active || current == null) return No("Only an active membership can change its plan.");
        if (plan.PlanType == m.Plan && m.NextPlan == null) return No($"You are already on {plan.PlanName}, with no change pending.");
        m.NextPlan = plan.PlanType == m.Plan ? null : plan.PlanType;
        return m.LastPlanChange = m.NextPlan == null
            ? new ChangePlanConfirmation
            {
                Success = true, ChangePlanConfirmationHeader = "Plan change cancelled",
                ChangePlanConfirmationText = $"You stay on {current.PlanName}; {current.Price:$0.00}{current.PriceLabel} from {m.Club.NextBillingDate:MMM d, yyyy}."
            }
            : new ChangePlanConfirmation
            {
                Success = true, ChangePlanConfirmationHeader = "Plan changed",
                ChangePlanConfirmationText = $"You are now on {plan.PlanName} from your next billing date, {m.Club.NextBillingDate:MMM d, yyyy}: {plan.Price:$0.00}{plan.PriceLabel}. {current.PlanName} stays until then."
            };
    }

    /// <summary>A signed call on a membership brought up to date first.</summary>
    static IResult Signed(HttpContext c, int id, Func<Member, IResult> f) => Api.Signed(c, id, m => { Renew(m); Tier(m); return f(m); });

    const string Platinum = "Movie Club Platinum";

    static bool Reached((int Tickets, int Visits) n) => n.Tickets >= LoyaltyRoutes.PlatinumTickets || n.Visits >= LoyaltyRoutes.PlatinumVisits;

    /// <summary>
    /// Movie Club Platinum: a member reaches it with PlatinumTickets tickets or PlatinumVisits visits
    /// in a year and keeps it through the next year, in which the tier is to be reached again
    /// (requalifying). Sets the membership's tier (1: Platinum) and its welcome; true while requalifying.
    /// </summary>
    static bool Tier(Member m)
    {
        var club = m.Club;
        bool member = club.HasSubscriptionMembership, now = member && Reached(LoyaltyRoutes.Counts(m)), last = member && Reached(LoyaltyRoutes.Counts(m, DateTime.Today.Year - 1));
        club.SubscriptionTier = now || last ? 1 : 0;
        club.HomePageSubscriptionsTierWelcomeMessage = club.SubscriptionTier > 0
            ? new Message { Title = $"Welcome to {Platinum}!", Description = $"You reached {Platinum} with your movies of {(now ? DateTime.Today.Year : DateTime.Today.Year - 1)}." } : null;
        club.SubscriptionsTierProgressMessage = ProgressMessage(m);
        return last && !now;
    }

    /// <summary>
    /// The tier progress message (Home's Platinum panel, the ticket confirmation): the tickets and
    /// visits of this year still needed for Movie Club Platinum, or that it is reached; none for a
    /// non-member.
    /// </summary>
    internal static Message ProgressMessage(Member m)
    {
        if (!m.Club.HasSubscriptionMembership) return null;
        var (tickets, visits) = LoyaltyRoutes.Counts(m);
        return new Message
        {
            Title = $"Your progress to {Platinum}",
            Description = Reached((tickets, visits)) ? $"You reached {Platinum} this year."
                : $"{LoyaltyRoutes.PlatinumTickets - tickets} more tickets or {LoyaltyRoutes.PlatinumVisits - visits} more visits this year to reach {Platinum}."
        };
    }

    /// <summary>The member's progress of this year toward Movie Club Platinum; none for a non-member.</summary>
    static SubscriptionTier Progress(Member m)
    {
        if (!m.Club.HasSubscriptionMembership) return null;
        var (tickets, visits) = LoyaltyRoutes.Counts(m);
        int moreTickets = Math.Max(0, LoyaltyRoutes.PlatinumTickets - tickets), moreVisits = Math.Max(0, LoyaltyRoutes.PlatinumVisits - visits);
        return new SubscriptionTier
        {
            SubscriptionTierHeader = $"Your progress to {Platinum} this year", TicketsThreshold = LoyaltyRoutes.PlatinumTickets, VisitsThreshold = LoyaltyRoutes.PlatinumVisits,
            TicketsCurrentProgressCount = tickets, VisitsCurrentProgressCount = visits,
            TicketsRemainingStatusMessage = moreTickets > 0 ? $"more tickets to reach {Platinum}" : $"You reached {Platinum}.",
            VisitsRemainingStatusMessage = moreVisits > 0 ? $"more visits to reach {Platinum}" : $"You reached {Platinum}."
        };
    }

    static ChangeMembershipConfirmation PauseInfo(Member m, bool success) => new()
    {
        Success = success, PauseDate = m.Club.PauseStartDate, PauseDuration = Store.Data.PauseMonths,
        PauseBenefits = Store.PlanOf(m)?.Benefits ?? new(),
        BenefitsText = m.Club.HasPendingPause ? $"Your membership pauses on {m.Club.PauseStartDate:MMM d, yyyy}." : null,
        CreditsText = m.Club.HasPendingPause ? $"Billing resumes on {m.Club.PauseEndDate:MMM d, yyyy}." : null
    };

    /// <summary>Applies a membership action when the membership allows it.</summary>
    internal static ChangeMembershipConfirmation Change(Member m, MembershipAction action)
    {
        var club = m.Club;
        var plan = Store.PlanOf(m);
        bool ok = false;
        switch (action)
        {
            // In the courtesy period a pause is the delay of billing: the billing date moves on by the pause.
            case MembershipAction.PauseMembership when club.AccountStatus == AccountStatus.CourtesyActive:
                if (ok = DelayEligible(club))
                {
                    club.PauseStartDate = DateTime.Today;
                    club.PauseEndDate = club.NextBillingDate = club.NextBillingDate.AddMonths(Store.Data.PauseMonths);
                }
                break;
            // Resuming charges the unpaid renewal now, which the stand-in's billing answers unpaid.
            case MembershipAction.UnpauseMembership when club.AccountStatus == AccountStatus.CourtesyActive:
                club.PaymentStatus = PaymentStatus.InvalidCard;
                break;
            case MembershipAction.Reactivate when club.AccountStatus == AccountStatus.Cancelled && plan != null:
                club.AccountStatus = AccountStatus.Active;
                if (club.NextBillingDate < DateTime.Today) club.NextBillingDate = DateTime.Today.AddMonths(plan.Months);
                ok = true;
                break;
            case MembershipAction.Upgrade when club.IsActive && m.Plan == PlanType.MovieClubLite:
                m.Plan = PlanType.MovieClub;
                ok = true;
                break;
            case MembershipAction.PauseMembership when club.IsActive && !club.HasPendingPause:
                club.HasPendingPause = true;
                club.PauseStartDate = club.NextBillingDate;
                club.PauseEndDate = club.NextBillingDate.AddMonths(Store.Data.PauseMonths);
                ok = true;
                break;
            case MembershipAction.UnpauseMembership when club.IsPaused || club.HasPendingPause:
                if (club.IsPaused) club.NextBillingDate = DateTime.Today.AddMonths(plan?.Months ?? 1);
                club.AccountStatus = AccountStatus.Active;
                club.HasPendingPause = false;
                club.PauseStartDate = club.PauseEndDate = null;
                ok = true;
                break;
            case MembershipAction.RemoveScheduledPause when club.HasPendingPause:
                club.HasPendingPause = false;
                club.PauseStartDate = club.PauseEndDate = null;
                ok = true;
                break;
        }
        Store.SyncClub(m);
        var r = PauseInfo(m, ok);
        if (ok && action != MembershipAction.PauseMembership)
        {
            r.BenefitsText = $"Your {Store.PlanOf(m)?.PlanName} membership is {club.AccountStatus}.";
            r.CreditsText = $"Next billing date: {club.NextBillingDate:MMM d, yyyy}.";
        }
        return r;
    }

    public static void Map(WebApplication app)
    {
        AddSampleMembers();
        app.MapGet(S + "SubscriptionsMainV3/{id}", (HttpContext c, int id) => Signed(c, id, m =>
        {
            var club = m.Club;
            var plan = Store.PlanOf(m);
            var saved = CustomerRoutes.OrdersOf(m).Where(o => o.Ticket != null && o.UsedCredit && !o.Ticket.IsRefund).Sum(o => o.Ticket.SubscriptionSavings);
            var benefits = Store.Data.Plans.Select(p => new Benefits { Title = p.PlanName, Program = p.Program, CurrentSubscriptionBenefits = p.Benefits }).ToList();
            return Api.Ok(new SubscriptionsMainV3
            {
                AccountStatus = club.AccountStatus, NextBillingDate = club.NextBillingDate, NextCreditArrivalDate = club.NextBillingDate,
                PauseStartDate = club.PauseStartDate, PauseEndDate = club.PauseEndDate, PaymentStatus = club.PaymentStatus,
                ProgramBenefits = plan?.Benefits ?? new(), PlanName = plan?.PlanName, PriceLabel = Billed(m)?.PriceLabel, MovieClubPrice = plan?.Price ?? 0,
                ActivatedAtDate = m.ActivatedAt, CumulativeMovieClubSavings = saved, AddOnTicketAmount = Store.Data.AddOnTicketAmount,
                PauseDuration = Store.Data.PauseMonths, BenefitsList = benefits, CurrentCustomerBenefits = benefits.Where(b => b.Program == club.Program).ToList(),
                SubscriptionUpgradeBenefits = Store.Data.Plans.FirstOrDefault(p => p.PlanType == PlanType.MovieClub)?.Benefits ?? new(),
                CancelBenefitsText = club.HasSubscriptionMembership ? $"Your benefits stay until {club.NextBillingDate:MMM d, yyyy}." : null,
                CancelCreditsText = $"You have {m.Credits.Count(x => !x.IsUsed)} unused credit(s).",
                PendingPlanChangeToolTipMessage = PendingChange(m), CourtesyActiveMessage = CourtesyMessage(m),
                IsCourtesyActivePauseEligible = DelayEligible(club), IsInDelayBillingPeriod = InDelay(club),
                SubscriptionTier = Progress(m), IsMCPRequalifyState = Tier(m),
                SubscriptionsTierWelcomeMessage = club.SubscriptionTier > 0 ? $"<p>{club.HomePageSubscriptionsTierWelcomeMessage.Title} {club.HomePageSubscriptionsTierWelcomeMessage.Description}</p>" : null
            });
        }));
        app.MapGet(S + "GetManageMembershipInfo/{id}", (HttpContext c, int id) => Signed(c, id, m => Api.Ok(new ManageMembershipInfo
        {
            BillingPaymentType = m.Card?.CardType ?? "Card", BillingPaymentNumber = m.Card?.CardNumberMasked, BillingPaymentName = $"{m.Profile.FirstName} {m.Profile.LastName}",
            NextBillingAmount = m.Club.IsActive || m.Club.IsPaused ? Billed(m)?.Price ?? 0 : 0, IsPauseEligible = m.Club.IsActive && !m.Club.HasPendingPause
        })));
        app.MapGet(S + "SubscriptionsConfirmation/{cnum}", (HttpContext c, long cnum) => Signed(c, 0, m =>
            Store.Orders.TryGetValue(cnum, out var o) && o.Plan != null && o.CustomerId == m.Profile.Id ? Api.Ok(o.Plan) : Api.NotFound("The membership order")));
        app.MapGet(S + "SubscriptionsCustomerStatusV2/{id}", (HttpContext c, int id) => Signed(c, id, m => Api.Ok(m.Club)));
        app.MapPost(S + "ChangeMembership/{id}/{action}", (HttpContext c, int id, MembershipAction action) => Signed(c, id, m => Api.Ok(Change(m, action))));
        app.MapGet(S + "GetMcPauseConfirmation/{id}", (HttpContext c, int id) => Signed(c, id, m => Api.Ok(PauseInfo(m, m.Club.HasPendingPause || m.Club.IsPaused))));
        app.MapGet(S + "GetSubscriptionPlans/{id}", (HttpContext c, int id) => Signed(c, id, m =>
        {
            var monthly = Store.Data.Plans.FirstOrDefault(p => p.Months == 1 && p.PlanType == PlanType.MovieClub)?.Price ?? 0;
            return Api.Ok(new CustomerSubscriptionPlans
            {
                SubscriptionPlans = Store.Data.Plans.Select(p => new SubscriptionPlan
                {
                    PlanType = p.PlanType, PlanName = p.PlanName, PriceLabel = p.PriceLabel, PlanPrice = p.Price.ToString("$0.00"), BasePlanPrice = p.Price,
                    IsCurrentPlan = m.Club.HasSubscriptionMembership && p.PlanType == m.Plan, SavingsAmount = Math.Max(0, monthly * p.Months - p.Price)
                }).ToList(),
                PendingPlanChangeToolTip = PendingChange(m),
                AnnualPlanRenewalRateMessage = Store.Data.Plans.FirstOrDefault(p => p.PlanType == PlanType.MovieClubAnnual) is PlanData a ? $"Renews at {a.Price:$0.00} a year." : null
            });
        }));
        app.MapGet(S + "ChangePlan/{id}/{planType}", (HttpContext c, int id, int planType) => Signed(c, id, m =>
            Store.Data.Plans.FirstOrDefault(p => (int)p.PlanType == planType) is PlanData plan ? Api.Ok(ChangePlan(m, plan)) : Api.NotFound("The plan")));
        app.MapGet(S + "ChangePlanConfirmation/{id}", (HttpContext c, int id) =>
            Signed(c, id, m => Api.Ok(m.LastPlanChange ?? new ChangePlanConfirmation { Success = false, ChangePlanConfirmationHeader = "No plan change" })));
        app.MapGet(S + "GetCreditsHistory/{id}/{skip}/{take}/{desc}", (HttpContext c, int id, int skip, int take, bool desc) => Signed(c, id, m =>
        {
            var items = m.Credits.Select(x => new CreditHistoryItem
            {
                TransactionDate = x.ShowTime ?? x.DateAvailable, Name = x.IsUsed ? x.MovieTitle : x.CreditDescription, MovieTitle = x.MovieTitle,
                Showtime = x.ShowTime ?? default, Credits = x.IsUsed ? -1 : 1, CreditItemType = x.IsUsed ? CreditItemType.MovieDeduction : CreditItemType.Signup
            });
            items = desc ? items.OrderByDescending(x => x.TransactionDate) : items.OrderBy(x => x.TransactionDate);
            return Api.Ok(new CreditsHistory { CreditHistoryItems = items.Skip(skip).Take(take).ToList() });
        }));
        app.MapGet(S + "GetCreditsHistoryv2/{id}", (HttpContext c, int id) => Signed(c, id, m =>
        {
            bool expired(SubscriptionCreditHistoryItem x) => !x.IsUsed && x.DateExpire < DateTime.Now;
            var plan = Billed(m);
            return Api.Ok(new CreditsHistoryv2
            {
                CreditHistoryMessage = new Message { Title = "Your credits", Description = "Each credit is good for one ticket." },
                SubscriptionCreditHistoryAvailable = m.Credits.Where(x => !x.IsUsed && !expired(x)).ToList(),
                SubscriptionCreditHistoryUsed = m.Credits.Where(x => x.IsUsed).ToList(),
                SubscriptionCreditHistoryExpired = m.Credits.Where(expired).ToList(),
                SubscriptionCreditHistoryUpcoming = m.Club.IsActive && !m.Club.HasPendingPause && plan != null
                    ? new() { new SubscriptionCreditHistoryItem { CreditDescription = plan.PlanName + " credit", DateAvailable = m.Club.NextBillingDate, AvailableUseCount = plan.Credits } }
                    : new()
            });
        }));
    }
}
