// Stand-in for the app's mobile API server: the routes of CustomerClient (Base/Customer/): sign-in,
// registration, profile, MFA, favourites, watch list, gift cards, purchases and their confirmations.
using System.Security.Cryptography;
using System.Text;
using Lanrovo.Framework.Enums.Customer;

namespace Lanrovo.ApiServer;

public static class CustomerRoutes
{
    const string C = "Base/Customer/";
    const int MaxFailures = 5, LockMinutes = 15;

    /// <summary>The card key (card-key.pem beside the program); the settings hand out its public half as RsaPublicKey.</summary>
    static readonly RSA CardKey = ReadCardKey();

    static RSA ReadCardKey()
    {
        var key = RSA.Create();
        key.ImportFromPem(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "card-key.pem")));
        return key;
    }

    /// <summary>The public half as the app reads RsaPublicKey: Base64 of the UTF-16 XML of its RSAParameters.</summary>
    public static string CardPublicKey()
    {
        var k = CardKey.ExportParameters(false);
        return Convert.ToBase64String(Encoding.Unicode.GetBytes(
            $"<RSAParameters><Exponent>{Convert.ToBase64String(k.Exponent)}</Exponent><Modulus>{Convert.ToBase64String(k.Modulus)}</Modulus></RSAParameters>"));
    }

    /// <summary>
    /// The card as EditDefaultPaymentViewModel sends it: the AES key (Key1) and IV (Key2) as Base64 text in UTF-16
    /// under RSA-OAEP with the card key, the card's JSON in UTF-8 under AES-CBC (Payload). Null when it does not open.
    /// </summary>
    static PaymentMethod OpenCard(TalvabexEncryptedPayload p)
    {
        byte[] Unwrap(string s) => Convert.FromBase64String(Encoding.Unicode.GetString(CardKey.Decrypt(Convert.FromBase64String(s), RSAEncryptionPadding.OaepSHA1)));
        try
        {
            using var aes = Aes.Create();
            aes.Key = Unwrap(p.Key1);
            return JsonConvert.DeserializeObject<PaymentMethod>(Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(p.Payload), Unwrap(p.Key2))));
        }
        catch (Exception e) when (e is CryptographicException or FormatException or ArgumentException or JsonException) { return null; }
    }

    static IResult Locked(Member m) =>
        Api.Err(423, ErrorCodeType.AccountLockedOut, $"Your account is locked after too many failed attempts. Try again in {Math.Max(1, (int)Math.Ceiling((m.LockedUntil.Value - DateTime.UtcNow).TotalMinutes))} minute(s).");

    public static IEnumerable<Order> OrdersOf(Member m) => Store.Orders.Values.Where(o => o.CustomerId == m.Profile.Id).OrderByDescending(o => o.Any.TransactionDate);

    static Order ByEmail(string email, long cnum) =>
        Store.Orders.TryGetValue(cnum, out var o) && string.Equals(o.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase) ? o : null;

    public static TicketConfirmationMini TicketMini(Order o)
    {
        var t = o.Ticket;
        return new TicketConfirmationMini
        {
            Confirmation = o.Cnum, Email = o.Email, IsRefund = t.IsRefund, TheaterName = t.Theater.Name, TheaterId = t.Theater.Id,
            IsConcessionsEnabled = t.Theater.IsConcessionsEnabled, OrderNumber = t.OrderNumber, PennyTransactionId = t.PennyTransactionId,
            TransactionDate = t.TransactionDate, PickupTime = t.PickupTime, FulFillmentTypeId = t.FulFillmentTypeId,
            ShowtimeMinis = t.Showtimes.Select(s => new ConfirmationShowtimeMini
            {
                Title = s.Title, StartTime = s.StartTime, PrintType = s.PrintType, IsVr = s.IsVr, MovieImageUrl = s.MovieImageUrl,
                MovieStillLargeImageUrl = Store.Movie(s.MovieId)?.PrimaryMovieStill, MovieId = s.MovieId, Genre = s.Genre,
                AuditoriumName = s.AuditoriumName, ShowTimeId = s.ShowTimeId, TotalTickets = s.Tickets.Sum(x => x.Quantity),
                SeatsString = string.Join(", ", s.Tickets.Where(x => x.Seat != null).Select(x => x.Seat).Distinct()),
                ConcessionsString = string.Join(", ", s.ConcessionItems.Select(i => $"{i.Quantity} {i.ProductName}"))
            }).ToList()
        };
    }

    public static ConcessionConfirmationMini ConcessionMini(Order o)
    {
        var c = o.Concession;
        return new ConcessionConfirmationMini
        {
            Confirmation = o.Cnum, Email = o.Email, OrderNumber = c.OrderNumber, TheaterName = c.Theater.Name, TheaterId = c.Theater.Id,
            Title = c.Title, IsRefund = c.IsRefund, MovieImageUrl = c.MovieImageUrl, StartTime = c.StartTime, ShowTimeId = c.ShowTimeId,
            ConcessionItemImageUrl = c.ConcessionItems.FirstOrDefault()?.ConcessionItemImageUrl, ConcessionInstructionHeader = c.ConcessionInstructionHeader,
            ConcessionInstruction = c.ConcessionInstruction, ConcessionsString = string.Join(", ", c.ConcessionItems.Select(i => $"{i.Quantity} {i.ProductName}")),
            FulFillmentTypeId = c.FulFillmentTypeId, PickupTime = c.PickupTime, TransactionDate = c.TransactionDate,
            ConcessionFulfillmentMessage = c.ConcessionFulfillmentMessage, ConcessionDeliveryMessage = c.ConcessionDeliveryMessage
        };
    }

    public static SubscriptionConfirmationMini PlanMini(Order o) => new()
    {
        Confirmation = o.Cnum, TransactionDate = o.Plan.TransactionDate, MembershipType = o.Plan.MembershipType,
        MembershipPrice = o.Plan.MembershipPrice, ProductImageUrl = o.Plan.ProductImageUrl, PlanType = o.Plan.PlanType
    };

    /// <summary>Ticket and food orders whose show falls in [from, to].</summary>
    static List<Order> ShowOrders(Member m, DateTime from, DateTime to, bool refunds) => OrdersOf(m)
        .Where(o => (o.Ticket != null || o.Concession != null) && (refunds || !o.Any.IsRefund)
            && Store.Show(o.ShowId) is Show s && s.Start >= from && s.Start <= to).ToList();

    static IResult Today(HttpContext c, int id, string from, string to, string refunds, bool mini) => Api.Signed(c, id, m =>
    {
        DateTime start = Api.Stamp(from) ?? DateTime.Today, end = Api.Stamp(to) ?? DateTime.Today.AddDays(1).AddTicks(-1);
        var orders = ShowOrders(m, start, end, bool.TryParse(refunds, out var r) && r);
        if (mini) return Api.Ok(new ConfirmationMinis
        {
            TicketConfirmationMinis = orders.Where(o => o.Ticket != null).Select(TicketMini).ToList(),
            ConcessionConfirmationMinis = orders.Where(o => o.Concession != null).Select(ConcessionMini).ToList()
        });
        return Api.Ok(new TodayConfirmations
        {
            TicketConfirmations = orders.Where(o => o.Ticket != null).Select(o => o.Ticket).ToList(),
            ConcessionConfirmations = orders.Where(o => o.Concession != null).Select(o => o.Concession).ToList()
        });
    });

    static List<MovieMetaData> WatchList(Member m) => m.WatchList.Select(Store.Movie).Where(x => x != null).Select(x => CatalogRoutes.Meta(x, m)).ToList();

    static IResult SendCode(HttpContext c, int id, int provider) => Api.Signed(c, id, m =>
    {
        if (provider == (int)MfaCodeProvider.Phone && string.IsNullOrEmpty(m.Profile.Phone)) return Api.Ok(false, "There is no phone number on the account.");
        Store.SendCode(m, provider == (int)MfaCodeProvider.Phone ? "SMS" : "email");
        return Api.Ok(true);
    }, anyDevice: true);

    public static void Map(WebApplication app)
    {
        app.MapPost(C + "Customerv2", (HttpContext c) =>
        {
            var cred = Api.Body<Credentials>(c);
            if (string.IsNullOrEmpty(cred?.UserName) || string.IsNullOrEmpty(cred.Password)) return Api.Err(400, ErrorCodeType.MissingParameter, "Enter your email and password.");
            var m = Store.ByEmail(cred.UserName);
            if (m == null) return Api.Err(401, ErrorCodeType.AuthorizationFailureLoginFailed, "Invalid user name or password.");
            if (m.LockedUntil > DateTime.UtcNow) return Locked(m);
            if (m.Password != cred.Password)
            {
                if (++m.FailedSignIns < MaxFailures) return Api.Err(401, ErrorCodeType.AuthorizationFailureLoginFailed, "Invalid user name or password.");
                m.FailedSignIns = 0;
                m.LockedUntil = DateTime.UtcNow.AddMinutes(LockMinutes);
                return Locked(m);
            }
            m.FailedSignIns = 0;
            return Api.Ok(Store.NewSession(m, c.Request.Headers["DEVICE_ID"]));
        });
        app.MapPost(C + "Createv2", (HttpContext c) =>
        {
            var n = Api.Body<CustomerCreate>(c);
            if (string.IsNullOrWhiteSpace(n?.Email) || !n.Email.Contains('@') || string.IsNullOrEmpty(n.Password) || string.IsNullOrWhiteSpace(n.FirstName))
                return Api.Err(400, ErrorCodeType.InputValidationFailure, "First name, email and password are required.");
            if (Store.ByEmail(n.Email) != null)
                return Api.Err(409, ErrorCodeType.EmailAlreadyExists, "An account with this email address already exists. Sign in or reset your password.");
            var now = DateTime.UtcNow;
            var m = new Member
            {
                Password = n.Password,
                Profile = new Customer
                {
                    Id = Store.NewId(), FirstName = n.FirstName.Trim(), LastName = n.LastName?.Trim(), Email = n.Email.Trim(), Phone = n.PhoneNumber,
                    PostalCode = n.PostalCode, ProfileUpdateDate = now, EnableLoyaltyProgram = true, OptedIntoLoyaltyProgram = true,
                    HasAcceptedTerms = true, HasAcceptedPolicy = true, TermsDateUpdated = now, PolicyDateUpdated = now, PromptEnableMfaDuringSignIn = true
                }
            };
            Store.Members[m.Profile.Id] = m;
            if (Store.Data.SignUpBonusPoints > 0) Store.AddPoints(m, Store.Data.SignUpBonusPoints, AccumulationType.InitialBonus, "Welcome bonus");
            return Api.Ok(Store.NewSession(m, c.Request.Headers["DEVICE_ID"]));
        });
        app.MapPost(C + "Update", (HttpContext c) =>
        {
            var u = Api.Body<ProfileUpdate>(c);
            if (u == null) return Api.Err(400);
            return Api.Signed(c, u.Id, m =>
            {
                var p = m.Profile;
                bool newEmail = !string.IsNullOrWhiteSpace(u.Email) && !u.Email.Trim().Equals(p.Email, StringComparison.OrdinalIgnoreCase);
                if ((newEmail || !string.IsNullOrEmpty(u.NewPassword)) && u.OldPassword != m.Password)
                    return Api.Err(401, ErrorCodeType.AuthorizationFailurePasswordCheckFailed, "Invalid password provided.");
                if (newEmail && Store.ByEmail(u.Email) != null)
                    return Api.Err(409, ErrorCodeType.EmailAlreadyExists, "An account with this email address already exists.");
                if (newEmail) p.Email = u.Email.Trim();
                if (!string.IsNullOrEmpty(u.NewPassword)) m.Password = u.NewPassword;
                p.FirstName = u.FirstName ?? p.FirstName;
                p.LastName = u.LastName ?? p.LastName;
                p.PostalCode = u.PostalCode ?? p.PostalCode;
                p.Phone = u.Phone ?? p.Phone;
                p.Gender = u.Gender ?? p.Gender;
                p.BirthDate = u.BirthDate ?? p.BirthDate;
                p.ProfileUpdateDate = DateTime.UtcNow;
                return Api.Ok(Store.TokenModel(m, Api.SessionOf(c)));
            });
        });
        app.MapPost(C + "ConfirmAvailability", (HttpContext c) =>
            Api.Body<AvailabiltyParameters>(c) is AvailabiltyParameters a && !string.IsNullOrWhiteSpace(a.Parameter1)
                ? Api.Ok(Store.ByEmail(a.Parameter1) == null) : Api.Err(400, ErrorCodeType.MissingParameter, "Nothing to check."));
        app.MapPut(C + "UpdateTermsPolicy/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            var now = DateTime.UtcNow;
            m.Profile.HasAcceptedTerms = m.Profile.HasAcceptedPolicy = true;
            m.Profile.TermsDateUpdated = m.Profile.PolicyDateUpdated = m.Profile.ProfileUpdateDate = now;
            return Api.Ok(Store.TokenModel(m, Api.SessionOf(c)));
        }));
        app.MapGet(C + "PurchaseHistory/{id}/{skip}/{take}", (HttpContext c, int id, int skip, int take) => Api.Signed(c, id, m =>
        {
            var page = OrdersOf(m).Skip(skip).Take(take).ToList();
            return Api.Ok(new PurchaseConfirmationHistory
            {
                TicketConfirmations = page.Where(o => o.Ticket != null).Select(o => o.Ticket).ToList(),
                ConcessionConfirmations = page.Where(o => o.Concession != null).Select(o => o.Concession).ToList(),
                SubscriptionConfirmations = page.Where(o => o.Plan != null).Select(o => o.Plan).ToList()
            });
        }));
        app.MapGet(C + "PurchaseHistoryMini/{id}/{skip}/{take}", (HttpContext c, int id, int skip, int take) => Api.Signed(c, id, m =>
        {
            var page = OrdersOf(m).Skip(skip).Take(take).ToList();
            return Api.Ok(new PurchaseHistoryMini
            {
                TicketConfirmationMinis = page.Where(o => o.Ticket != null).Select(TicketMini).ToList(),
                ConcessionConfirmationMinis = page.Where(o => o.Concession != null).Select(ConcessionMini).ToList(),
                SubscriptionConfirmationMinis = page.Where(o => o.Plan != null).Select(PlanMini).ToList()
            });
        }));
        app.MapGet(C + "GetRecurringPayments/{id}/{skip}/{take}", (HttpContext c, int id, int skip, int take) =>
            Api.Signed(c, id, m => Api.Ok(OrdersOf(m).Where(o => o.Plan != null).Skip(skip).Take(take).Select(o => o.Plan).ToList())));
        app.MapGet(C + "GetRecurringPaymentsMini/{id}/{skip}/{take}", (HttpContext c, int id, int skip, int take) =>
            Api.Signed(c, id, m => Api.Ok(OrdersOf(m).Where(o => o.Plan != null).Skip(skip).Take(take).Select(PlanMini).ToList())));
        app.MapGet(C + "GetPaymentMethod/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok(m.Card)));
        app.MapPost(C + "UpdatePaymentMethod", (HttpContext c) => Api.Signed(c, 0, m =>
        {
            // The stand-in takes no money: of the card it keeps the last four digits, the expiry and the ZIP.
            var p = Api.Body<TalvabexEncryptedPayload>(c);
            if (p == null) return Api.Err(400);
            if (OpenCard(p) is not { CardNumber.Length: >= 4 } card) return Api.Ok(false, "The card could not be read.");
            m.Card = new PaymentMethod
            {
                CustomerId = m.Profile.Id, CardType = card.CardType ?? "Card", CardNumberMasked = "************" + card.CardNumber[^4..],
                ExpirationMonth = card.ExpirationMonth, ExpirationYear = card.ExpirationYear, BillingZipCode = card.BillingZipCode
            };
            return Api.Ok(true);
        }));
        app.MapDelete(C + "DeletePaymentMethod/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            bool had = m.Card != null;
            m.Card = null;
            return Api.Ok(had);
        }));
        app.MapGet(C + "GetCustomerWatchList/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok(WatchList(m))));
        app.MapGet(C + "GetCustomerWatchListMovieIds/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok(m.WatchList.ToList())));
        app.MapPost(C + "AddMovieToWatchList/{id}/{movieId}", (HttpContext c, int id, int movieId) => Api.Signed(c, id, m =>
        {
            if (Store.Movie(movieId) is not Movie mv) return Api.NotFound("The movie");
            if (!m.WatchList.Contains(movieId)) m.WatchList.Add(movieId);
            return Api.Ok(CatalogRoutes.Meta(mv, m));
        }));
        app.MapDelete(C + "RemoveMovieFromWatchList/{id}/{movieId}", (HttpContext c, int id, int movieId) => Api.Signed(c, id, m => Api.Ok(m.WatchList.Remove(movieId))));
        app.MapGet(C + "GetCustomerWatchListByGroup/{id}/{lat}/{lon}", (HttpContext c, int id, string lat, string lon) => Api.Signed(c, id, m =>
        {
            float? a = Api.Float(lat), o = Api.Float(lon);
            bool located = a != null && o != null && !(a == 0 && o == 0) && !(a == -1 && o == -1);
            var near = located ? Store.Near(a.Value, o.Value, Store.Data.NearbyMiles).Select(x => x.T.Id).ToHashSet() : null;
            var items = WatchList(m);
            bool Playing(MovieMetaData x) => Store.Upcoming().Any(s => s.MovieId == x.LanrovoId && (near == null || near.Contains(s.TheaterId)));
            return Api.Ok(new WatchListModel
            {
                Title = "Your Watch List", Description = $"{items.Count} movie(s) you want to see",
                WatchListGroups = new()
                {
                    new WatchListGroup { GroupName = located ? "Now Playing Near You" : "Now Playing", WatchListItems = items.Where(Playing).ToList() },
                    new WatchListGroup { GroupName = "Coming Soon", WatchListItems = items.Where(x => !Playing(x)).ToList() }
                }
            });
        }));
        app.MapGet(C + "CustomerMovieScroller/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            var seen = OrdersOf(m).Where(o => o.Ticket != null).SelectMany(o => o.Ticket.Showtimes.Select(s => s.MovieId)).ToHashSet();
            var list = Store.Data.Movies.Where(x => x.FlagNowShowing && !seen.Contains(x.LanrovoId))
                .OrderBy(x => m.WatchList.Contains(x.LanrovoId) ? 0 : 1).Select(x => CatalogRoutes.Meta(x, m)).ToList();
            list.ForEach(x => x.RecommendationText = x.IsInWatchlist ? "On your watch list" : "Recommended for you");
            return Api.Ok(list);
        }));
        app.MapPost(C + "AddFavorite/{id}/{theaterId}", (HttpContext c, int id, int theaterId) => Api.Signed(c, id, m =>
        {
            if (Store.Theater(theaterId) is not Theater t) return Api.NotFound("The theater");
            var favs = m.Profile.FavoriteTheaters;
            if (favs.All(f => f.Id != theaterId))
            {
                var f = Store.Clone<FavoriteTheater>(Store.Basic(t));
                f.Rank = favs.Count + 1;
                favs.Add(f);
                m.Profile.ProfileUpdateDate = DateTime.UtcNow;
            }
            return Api.Ok(true);
        }));
        app.MapPost(C + "RemoveFavorite/{id}/{theaterId}", (HttpContext c, int id, int theaterId) => Api.Signed(c, id, m =>
        {
            var favs = m.Profile.FavoriteTheaters;
            bool removed = favs.RemoveAll(f => f.Id == theaterId) > 0;
            for (int i = 0; i < favs.Count; i++) favs[i].Rank = i + 1;
            if (removed) m.Profile.ProfileUpdateDate = DateTime.UtcNow;
            return Api.Ok(removed);
        }));
        app.MapGet(C + "GiftCards/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok(m.GiftCards)));
        app.MapPost(C + "RegisterGiftCardv2/{id}/{name}/{number}", (HttpContext c, int id, string name, string number) => Api.Signed(c, id, m =>
        {
            var issued = Store.Data.GiftCards.FirstOrDefault(g => g.Number == string.Concat(number.Where(char.IsDigit)));
            // A 409 as for a card already registered: of the refusals, the app's client reads the message of a 409 (and the lockout's 423) only.
            if (issued == null) return Api.Err(409, ErrorCodeType.GiftCardDoesntExist, "That gift card number was not found.");
            if (Store.Members.Values.Any(x => x.GiftCards.Any(g => g.Number == issued.Number)))
                return Api.Err(409, ErrorCodeType.GiftCardAlreadyRegistered, "That gift card is already registered.");
            var card = new GiftCard { Number = issued.Number, Name = name, Balance = issued.Balance };
            m.GiftCards.Add(card);
            return Api.Ok(card);
        }));
        app.MapPut(C + "UpdateGiftCard/{id}/{name}/{number}", (HttpContext c, int id, string name, string number) => Api.Signed(c, id, m =>
        {
            if (m.GiftCards.FirstOrDefault(g => g.Number == number.Trim()) is not GiftCard card) return Api.Err(404, ErrorCodeType.GiftCardDoesntExist, "That gift card is not on your account.");
            card.Name = name;
            return Api.Ok(true);
        }));
        app.MapGet(C + "UpsellSiatPanel/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            // The next ticket order at a theater that serves food, with no food order for that show yet.
            var o = OrdersOf(m).Where(x => x.Ticket != null && !x.Ticket.IsRefund && x.Ticket.Theater.IsConcessionsEnabled
                    && Store.Show(x.ShowId)?.Start > DateTime.Now && !OrdersOf(m).Any(y => y.Concession != null && y.ShowId == x.ShowId))
                .OrderBy(x => Store.Show(x.ShowId).Start).FirstOrDefault();
            return Api.Ok(o == null ? null : new UpsellSiatPanel
            {
                Header = "Skip the line", OfferText = $"Order food and drinks for {o.Ticket.Showtimes[0].Title} now.", UpsellPanelCTAText = "Order Now",
                ConfirmationShowtime = o.Ticket.Showtimes[0], BasicTheater = o.Ticket.Theater, PennyTransactionId = o.Ticket.PennyTransactionId
            });
        }));
        app.MapPost(C + "ResetPassword/{email}", (string email) =>
        {
            var m = Store.ByEmail(email);
            if (m == null) return Api.Ok(false, "No account uses that email address.");
            // There is no mail here: the temporary password is printed for the person at the console.
            m.Password = "Tmp" + Store.NewCode(6);
            m.LockedUntil = null;
            Console.WriteLine($"[Reset] temporary password for {m.Profile.Email}: {m.Password}");
            return Api.Ok(true);
        });
        app.MapGet(C + "Confirmation/{email}/{cnum}", (string email, long cnum) =>
            ByEmail(email, cnum)?.Ticket is TicketConfirmation t ? Api.Ok(t) : Api.NotFound("The ticket order"));
        app.MapGet(C + "ConcessionConfirmation/{email}/{cnum}", (string email, long cnum) =>
            ByEmail(email, cnum)?.Concession is ConcessionConfirmation t ? Api.Ok(t) : Api.NotFound("The food order"));
        app.MapGet(C + "SpecialEventConfirmation/{email}/{cnum}", (string email, long cnum) => Api.NotFound("The special event order"));
        app.MapGet(C + "GetCustomerSpecialEventInfo/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok<CustomerSpecialEventInfo>(null)));
        app.MapGet(C + "SendTickets/{email}/{cnum}/{phone}", (string email, long cnum, string phone) =>
        {
            if (ByEmail(email, cnum) is not Order o) return Api.NotFound("The order");
            Console.WriteLine($"[SMS] tickets of order {o.Cnum} sent to {phone}");
            return Api.Ok(true);
        });
        app.MapPost(C + "TicketPricesv3", (HttpContext c) =>
        {
            var r = Api.Body<TicketPricesRequest>(c);
            if (r == null) return Api.Err(400);
            var show = Store.Show(r.ShowtimeId);
            var start = show?.Start ?? r.Showdate;
            var member = r.CustomerId > 0 && Api.SessionOf(c) is Session s && s.CustomerId == r.CustomerId ? Store.Members.GetValueOrDefault(s.CustomerId) : null;
            var discount = Store.Data.Discounts.GetValueOrDefault(start.DayOfWeek);
            var prices = WebRoutes.Prices(start, show?.PrintTypeName ?? r.PrintTypeName);
            bool club = member?.Club.IsActive == true;
            return Api.Ok(new TicketPriceInfo
            {
                TicketPrices = prices, Discount = discount, OnlineWebSurcharge = Store.Data.OnlineFee, MaxTicketPrice = prices.Select(p => p.OriginalPrice).DefaultIfEmpty().Max(),
                ShowEstimatedSavings = club, MaxTicketsForSaving = club ? member.Credits.Count(x => !x.IsUsed) : 0, SubscriptionsTicketPrice = club ? 0 : prices.Select(p => p.OriginalPrice).DefaultIfEmpty().Min()
            });
        });
        app.MapGet(C + "Details/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok(m.Profile)));
        app.MapGet(C + "Address/{id}/{type}", (HttpContext c, int id, AddressType type) =>
            Api.Signed(c, id, m => Api.Ok(m.Addresses.GetValueOrDefault(type) ?? m.Addresses.GetValueOrDefault(AddressType.Home))));
        app.MapPost(C + "UpdateAddress", (HttpContext c) => Api.Signed(c, 0, m =>
        {
            if (Api.Body<Address>(c) is not Address a || string.IsNullOrWhiteSpace(a.AddressLine1)) return Api.Err(400, ErrorCodeType.InputValidationFailure, "An address line is needed.");
            m.Addresses[AddressType.Home] = a;
            return Api.Ok(true);
        }));
        app.MapGet(C + "AccountSummary/{id}/{platform}", (HttpContext c, int id, int platform) => Api.Signed(c, id, m =>
        {
            var credits = m.Credits.Count(x => !x.IsUsed && (x.DateExpire == null || x.DateExpire > DateTime.Now));
            return Api.Ok(new AccountSummary
            {
                CustomerId = m.Profile.Id, LoyaltyPoints = m.Points, RedeemedRewardsCount = m.Redemptions.Count, CreditsCount = credits,
                TicketsCount = ShowOrders(m, DateTime.Now.AddMinutes(-30), DateTime.MaxValue, false).Count(o => o.Ticket != null),
                ExpirationMessages = credits == 0 ? new() : new()
                {
                    new ExpirationMessage { MessageType = ExpirationMessageType.Credit, Message = $"{credits} credit(s) to use by {m.Credits.Where(x => !x.IsUsed).Min(x => x.DateExpire):MMM d}." }
                }
            });
        }));
        app.MapGet(C + "GetCustomerStoreCredit/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok(new StoreCreditSummary
        {
            TotalBalance = m.StoreCredits.Sum(x => x.Amount), Credits = m.StoreCredits, StoreCreditHeaderText = "Store credit",
            RequestRefundDescription = "Store credit from refunds is used first at your next purchase."
        })));
        app.MapGet(C + "IsEmailSubscriber/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok(m.EmailSubscriber)));
        app.MapPut(C + "UpdateEmailSubscription/{id}/{on}", (HttpContext c, int id, bool on) => Api.Signed(c, id, m => Api.Ok(m.EmailSubscriber = on)));
        app.MapGet(C + "GetVerifiedDevices/{id}", (HttpContext c, int id) => Api.Signed(c, id, m => Api.Ok(m.Devices)));
        app.MapDelete(C + "RemoveVerifiedDevice/{id}/{deviceId}", (HttpContext c, int id, string deviceId) => Api.Signed(c, id, m =>
        {
            bool removed = m.Devices.RemoveAll(d => d.DeviceId == deviceId) > 0;
            foreach (var s in Store.Sessions.Values.Where(s => s.CustomerId == id && s.DeviceId == deviceId && m.Profile.MFAEnrolled)) s.DeviceVerified = false;
            return Api.Ok(removed);
        }));
        app.MapPut(C + "EnrollMFA/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            m.Profile.MFAEnrolled = true;
            m.Profile.PromptEnableMfaDuringSignIn = false;
            Store.SendCode(m, string.IsNullOrEmpty(m.Profile.Phone) ? "email" : "SMS");
            return Api.Ok(true);
        }, anyDevice: true));
        app.MapPut(C + "UnEnrollMFA/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            m.Profile.MFAEnrolled = false;
            m.Devices.Clear();
            foreach (var s in Store.Sessions.Values.Where(s => s.CustomerId == id)) s.DeviceVerified = true;
            return Api.Ok(true);
        }));
        app.MapGet(C + "SendCode/{id}", (HttpContext c, int id) => SendCode(c, id, (int)MfaCodeProvider.Email));
        app.MapGet(C + "SendCodeV2/{id}/{provider}", (HttpContext c, int id, int provider) => SendCode(c, id, provider));
        app.MapPost(C + "VerifyCode", (HttpContext c) =>
        {
            var r = Api.Body<DeviceVerificationRequest>(c);
            if (r == null) return Api.Err(400);
            return Api.Signed(c, r.CustomerId, m =>
            {
                var result = new DeviceVerificationResponse { AccountLockoutDuration = LockMinutes };
                if (m.LockedUntil > DateTime.UtcNow) result.MFACodeVerificationResponse = MFACodeVerificationReponse.AccountLocked;
                else if (m.Code == null || m.CodeExpires < DateTime.UtcNow) result.MFACodeVerificationResponse = MFACodeVerificationReponse.Expired;
                else if (r.Code?.Trim() != m.Code)
                {
                    result.InvalideCodeAttemptsLeft = MaxFailures - ++m.CodeFailures;
                    result.MFACodeVerificationResponse = MFACodeVerificationReponse.Invalid;
                    if (result.InvalideCodeAttemptsLeft <= 0)
                    {
                        m.LockedUntil = DateTime.UtcNow.AddMinutes(LockMinutes);
                        m.Code = null;
                        result.MFACodeVerificationResponse = MFACodeVerificationReponse.AccountLocked;
                    }
                }
                else
                {
                    m.Code = null;
                    var s = Api.SessionOf(c);
                    s.DeviceVerified = true;
                    if (r.RememberDevice)
                    {
                        string device = r.DeviceId ?? s.DeviceId;
                        m.Devices.RemoveAll(d => d.DeviceId == device);
                        m.Devices.Add(new VerifiedDevice { DeviceId = device, DeviceName = r.DeviceName ?? "Device", LastLogin = DateTime.UtcNow });
                    }
                }
                return Api.Ok(result);
            }, anyDevice: true);
        });
        app.MapGet(C + "TodayConfirmations/{id}", (HttpContext c, int id) => Today(c, id, null, null, null, false));
        app.MapGet(C + "TodayConfirmations/{id}/{from}/{to}/{refunds}", (HttpContext c, int id, string from, string to, string refunds) => Today(c, id, from, to, refunds, false));
        app.MapGet(C + "TodayConfirmationsv2/{id}", (HttpContext c, int id) => Today(c, id, null, null, null, true));
        app.MapGet(C + "TodayConfirmationsv2/{id}/{from}/{to}/{refunds}", (HttpContext c, int id, string from, string to, string refunds) => Today(c, id, from, to, refunds, true));
        app.MapGet(C + "UpcomingTickets/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            var orders = ShowOrders(m, DateTime.Now.AddMinutes(-30), DateTime.MaxValue, false).OrderBy(o => Store.Show(o.ShowId).Start).ToList();
            return Api.Ok(new ConfirmationMinis
            {
                TicketConfirmationMinis = orders.Where(o => o.Ticket != null).Select(TicketMini).ToList(),
                ConcessionConfirmationMinis = orders.Where(o => o.Concession != null).Select(ConcessionMini).ToList()
            });
        }));
        app.MapGet(C + "InitiateAccountDeletion/{id}", (HttpContext c, int id) => Api.Signed(c, id, m =>
        {
            Store.Members.Remove(id);
            foreach (var t in Store.Sessions.Where(s => s.Value.CustomerId == id).Select(s => s.Key).ToList()) Store.Sessions.Remove(t);
            return Api.Ok(true);
        }));
    }
}
