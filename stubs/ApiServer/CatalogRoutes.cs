// Stand-in for the app's mobile API server: the routes of TheaterClient (Base/Theater/), MovieClient
// (Base/Movie/), MoviesClient (Base/Movies/) and MobileClient (Base/Mobile/), answered from the store.
namespace Lanrovo.ApiServer;

public static class CatalogRoutes
{
    const string T = "Base/Theater/", M = "Base/Movie/", Ms = "Base/Movies/", Mo = "Base/Mobile/";

    static readonly (string Print, string Name)[] Formats =
    {
        ("XD", "Lanrovo XD"), ("3D", "RealD 3D"), ("IMAX", "IMAX"), ("D-BOX", "D-BOX"),
        ("Open Caption", "Open Caption"), ("Closed Caption", "Closed Caption"), ("Global", "Global Film")
    };

    /// <summary>
    /// Status is decided in order: a show that has started is Expired even when sold out, and only
    /// after that does Sold &gt;= TotalSeats make it SoldOut. SeatsAvailable is TotalSeats minus
    /// Sold, so 100 seats with 40 sold gives 60.
    /// </summary>
    public static BasicShowtime Basic(Show s) => new()
    {
        Id = s.Id, StartTime = s.Start, SeatingConfigId = s.Auditorium, TotalSeats = s.TotalSeats,
        SeatsAvailable = s.TotalSeats - s.Sold, IsVR = s.IsVR,
        Status = s.Start <= DateTime.Now ? StatusType.Expired : s.Sold >= s.TotalSeats ? StatusType.SoldOut : StatusType.Saleable
    };

    /// <summary>
    /// Sorting before grouping keeps each group's showtimes in start order and orders the groups by
    /// their earliest show. ReservedSeatingDisplay comes from that earliest show. A print type with
    /// no attributes gets an empty list and an empty text.
    /// </summary>
    public static List<ShowtimesByPrintType> ByPrint(IEnumerable<Show> shows) =>
        shows.OrderBy(s => s.Start).GroupBy(s => s.PrintTypeName).Select(g =>
        {
            var attrs = Store.Data.PrintAttributes.GetValueOrDefault(g.Key) ?? new();
            return new ShowtimesByPrintType
            {
                PrintTypeName = g.Key, PrintAttributes = attrs, ReservedSeatingDisplay = g.First().Seating,
                PrintAttributesText = string.Join(", ", attrs.Select(a => a.DisplayName)), Showtimes = g.Select(Basic).ToList()
            };
        }).ToList();

    /// <summary>
    /// 0 for the movie or theater means any. Only the calendar day of the start is compared.
    /// </summary>
    static IEnumerable<Show> On(DateTime day, int movieId = 0, int theaterId = 0) =>
        Store.Shows.Where(s => s.Start.Date == day.Date && (movieId == 0 || s.MovieId == movieId) && (theaterId == 0 || s.TheaterId == theaterId));

    static MovieShowTimes MovieShows(Theater t, double miles, int movieId, DateTime day) => new()
    {
        Theater = Store.Basic(t, miles), Showtimes = ByPrint(On(day, movieId, t.Id)), Discount = Store.Data.Discounts.GetValueOrDefault(day.DayOfWeek)
    };

    /// <summary>
    /// The except theater is left out by id. Theaters with no showtimes that day are dropped, not
    /// returned empty.
    /// </summary>
    static List<MovieShowTimes> Nearby(int movieId, DateTime day, double lat, double lon, int except = 0) =>
        Store.Near(lat, lon, Store.Data.NearbyMiles).Where(x => x.T.Id != except)
            .Select(x => MovieShows(x.T, x.D, movieId, day)).Where(x => x.Showtimes.Count > 0).ToList();

    /// <summary>
    /// Only shows still to come count, so today stays in the list while a later show remains today.
    /// </summary>
    static List<DateTime> Dates(IEnumerable<Show> shows) => shows.Where(s => s.Start > DateTime.Now).Select(s => s.Start.Date).Distinct().OrderBy(d => d).ToList();

    /// <summary>The movie as the lists and the watch list show it; formats come from its showtimes.</summary>
    public static MovieMetaData Meta(Movie m, Member who = null)
    {
        var shows = Store.Shows.Where(s => s.MovieId == m.LanrovoId).ToList();
        // The match is on a substring, ignoring case, so one print name can set several flags.
        bool Has(string print) => shows.Any(s => s.PrintTypeName.Contains(print, StringComparison.OrdinalIgnoreCase));
        // With no future show, the movie reads as coming soon even if it has past showtimes.
        var next = shows.Where(s => s.Start > DateTime.Now).OrderBy(s => s.Start).FirstOrDefault();
        return new MovieMetaData
        {
            LanrovoId = m.LanrovoId, HiResMoviePosterUrl = m.HiResMoviePosterUrl, Title = m.Title, Cast = m.Cast, Genres = m.Genres,
            Languages = new() { "English" }, MpaaRating = m.MpaaRating, Ratings = new() { m.MpaaRating }, RunTime = m.RunTime,
            FlagVirtualReality = m.FlagVirtualReality || shows.Any(s => s.IsVR), FlagAdvancedTickets = m.FlagAdvancedTickets,
            XdFlag = Has("XD"), ThreeDFlag = Has("3D"), ImaxFlag = Has("IMAX"), DBoxFlag = Has("D-BOX"), GlobalFilmFlag = Has("Global"),
            OpenCaptionFlag = Has("Open Caption"), ClosedCaptionFlag = Has("Closed Caption"), Synopsis = m.Synopsis,
            PrimaryTrailer = m.PrimaryTrailer, PrimaryMovieStill = m.PrimaryMovieStill, ReleaseDate = m.OpenDate ?? DateTime.Today,
            ShowTimeInfo = next == null ? "Coming soon" : $"Next show {next.Start:ddd MMM d, h:mm tt}",
            CTATextForWatchList = next == null ? "Coming Soon" : "Get Tickets", TargetPage = TargetPage.Movie,
            IsInWatchlist = who?.WatchList.Contains(m.LanrovoId) ?? false
        };
    }

    /// <summary>
    /// A null, blank or "-" category means all. Any word that is not one of the fixed names is
    /// taken as a genre and compared ignoring case.
    /// </summary>
    static bool InCategory(Movie m, string c) => (c ?? "-").Trim().ToLowerInvariant() switch
    {
        "" or "-" or "all" => true,
        "now playing" or "now showing" => m.FlagNowShowing,
        "coming soon" => m.FlagComingSoon,
        "advance tickets" => m.FlagAdvancedTickets,
        var g => m.Genres.Any(x => x.Equals(g, StringComparison.OrdinalIgnoreCase))
    };

    /// <summary>Movies of a category; with a place, only those playing near it (or not on sale anywhere yet).</summary>
    static Movies MoviesFor(string category, CityStateLocation at)
    {
        // near stays null when no place is given, and then no movie is filtered out. With a place,
        // a movie that has no upcoming show anywhere is still kept.
        var near = at == null ? null : Store.Near(at.Latitude, at.Longitude, Store.Data.NearbyMiles).Select(x => x.T.Id).ToHashSet();
        var list = Store.Data.Movies.Where(m => InCategory(m, category)).Where(m => near == null
            || !Store.Upcoming().Any(s => s.MovieId == m.LanrovoId)
            || Store.Upcoming().Any(s => s.MovieId == m.LanrovoId && near.Contains(s.TheaterId)));
        return new Movies { MovieMetaDataList = list.Select(m => Meta(m)).ToList() };
    }

    static CityStateLocation Point(string lat, string lon)
    {
        float? a = Api.Float(lat), o = Api.Float(lon);
        // Text that cannot be read, and the pairs (-1, -1) and (0, 0), all count as no location.
        return a == null || o == null || (a == -1 && o == -1) || (a == 0 && o == 0) ? null : new CityStateLocation { Latitude = a.Value, Longitude = o.Value };
    }

    static TheaterSearchResults Search(CityStateLocation at, float radius, int max)
    {
        // A radius of 0 or less, including one that could not be read, falls back to 50. A max of
        // 0 or less means no cap. With 12 found and max 5, five are returned and TruncatedFlag is
        // true.
        var near = Store.Near(at.Latitude, at.Longitude, radius > 0 ? radius : 50);
        return new TheaterSearchResults
        {
            Status = near.Count > 0 ? TheaterSearchStatus.Complete : TheaterSearchStatus.None, TruncatedFlag = max > 0 && near.Count > max,
            Theaters = near.Take(max > 0 ? max : near.Count).Select(x => Store.Basic(x.T, x.D)).ToList()
        };
    }

    /// <summary>Now-showing movies playing at a theater, the featured ones and a customer's watch list first.</summary>
    static FeaturedMoviesModel Featured(int theaterId, string customerId)
    {
        // An unreadable or unknown customer id gives no watch list, so only the featured order
        // applies.
        var who = Api.Int(customerId) is int c && Store.Members.TryGetValue(c, out var m) ? m : null;
        var ids = Store.Upcoming().Where(s => theaterId == 0 || s.TheaterId == theaterId).Select(s => s.MovieId).Distinct().ToHashSet();
        // Watch-list movies come first, then featured ones in featured order. OrderBy is stable,
        // so all others keep the order they have in Store.Data.Movies.
        var movies = Store.Data.Movies.Where(x => ids.Contains(x.LanrovoId))
            .OrderBy(x => who?.WatchList.Contains(x.LanrovoId) == true ? 0 : 1)
            .ThenBy(x => Store.Data.FeaturedMovieIds.IndexOf(x.LanrovoId) is var i && i >= 0 ? i : int.MaxValue);
        return new FeaturedMoviesModel { Movies = movies.Cast<BasicMovie>().ToList() };
    }

    /// <summary>
    /// Refunds are left out. Orders whose show can no longer be found count for no movie.
    /// </summary>
    static int Sold(int movieId) => Store.Orders.Values.Where(o => o.Ticket != null && !o.Ticket.IsRefund && Store.Show(o.ShowId)?.MovieId == movieId)
        .Sum(o => o.Ticket.Showtimes.Sum(s => s.Tickets.Sum(t => t.Quantity)));

    public static void Map(WebApplication app)
    {
        // TheaterClient
        // Floats come in the device's culture ("41,9" in some), so they are read as text.
        app.MapGet(T + "SearchByCityStateZip/{q}/{radius}/{max}", (string q, string radius, int max) =>
        {
            // The query is looked up as given. The partial and theater-name matches below use it
            // trimmed. Theater-name matches make the status Complete even when partial matches
            // were found too.
            var at = Store.Locate(q);
            if (at != null) return Api.Ok(Search(at, Api.Float(radius) ?? 0, max));
            var partial = Store.Data.Places.Where(p => p.City.StartsWith(q.Trim(), StringComparison.OrdinalIgnoreCase) || p.Zip.StartsWith(q.Trim())).ToList();
            var named = Store.Data.Theaters.Where(t => t.Name.Contains(q.Trim(), StringComparison.OrdinalIgnoreCase)).Select(t => Store.Basic(t)).ToList();
            return Api.Ok(new TheaterSearchResults
            {
                Theaters = named, PartialMatches = partial,
                Status = named.Count > 0 ? TheaterSearchStatus.Complete : partial.Count > 0 ? TheaterSearchStatus.Partial : TheaterSearchStatus.None
            });
        });
        app.MapGet(T + "SearchByGeoCoordinates/{lat}/{lon}/{radius}/{max}", (string lat, string lon, string radius, int max) =>
            Point(lat, lon) is CityStateLocation at ? Api.Ok(Search(at, Api.Float(radius) ?? 0, max)) : Api.Err(400));
        app.MapGet(T + "Amenities/{id}", (int id) => Store.Theater(id) is Theater t
            ? Api.Ok(new TheaterAmenitiesModel { TheaterName = t.Name, Amenities = t.TheaterAmenities }) : Api.NotFound("The theater"));
        app.MapGet(T + "{id}", (int id) => Store.Theater(id) is Theater t ? Api.Ok(Store.Basic(t)) : Api.NotFound("The theater"));
        app.MapGet(T + "FeaturedMovies/{id}/{customerId?}", (int id, string customerId) => Api.Ok(Featured(id, customerId)));
        app.MapGet(T + "FeaturedMoviesCS/{id}", (int id) => Api.Ok(Featured(id, null)));
        // The theater and customer ids are not used: every promo route returns the same list.
        app.MapGet(T + "TheaterPromos/{id}/{customerId?}", (int id) => Api.Ok(Store.Data.Promos));
        app.MapGet(T + "TheaterPromosCS/{id}", (int id) => Api.Ok(Store.Data.Promos));
        app.MapGet(T + "ShowDates/{id}", (int id) => Api.Ok(Dates(Store.Shows.Where(s => s.TheaterId == id))));
        app.MapGet(T + "ShowDates/{id}/{movieId}", (int id, int movieId) => Api.Ok(Dates(Store.Shows.Where(s => s.TheaterId == id && s.MovieId == movieId))));
        app.MapGet(T + "TheaterShowTimes/{id}/{date}", (int id, string date) =>
        {
            if (Api.Date(date) is not DateTime day) return Api.Err(400);
            var shows = On(day, 0, id).ToList();
            // The discount depends on the weekday alone. With none, DiscountId is null and
            // Discounts is empty.
            var discount = Store.Data.Discounts.GetValueOrDefault(day.DayOfWeek);
            return Api.Ok(new TheaterShowTimes
            {
                Movies = shows.Select(s => s.MovieId).Distinct().Select(Store.Movie).Where(m => m != null).Cast<BasicMovie>().ToList(),
                ShowtimesByMovieIds = shows.GroupBy(s => s.MovieId).Select(g => new ShowtimesByMovieId
                {
                    MovieId = g.Key, DiscountId = discount?.Id, ShowtimesByPrintType = ByPrint(g)
                }).ToList(),
                Discounts = discount == null ? new() : new() { discount }
            });
        });
        app.MapGet(T + "GetTheaterBulletins/{id}", (int id) => Api.Ok(Store.Data.TheaterBulletins.GetValueOrDefault(id) ?? new()));
        // The upper bound is GoNowMinutes from now. Sold-out shows and shows of unknown movies are
        // left out.
        app.MapGet(T + "GoNowShowTimes/{id}", (int id) => Api.Ok(Store.Upcoming()
            .Where(s => s.TheaterId == id && s.Start <= DateTime.Now.AddMinutes(Store.Data.GoNowMinutes) && s.Sold < s.TotalSeats)
            .OrderBy(s => s.Start).Select(s => (S: s, Mv: Store.Movie(s.MovieId))).Where(x => x.Mv != null)
            .Select(x => new GoNowShowtime { LanrovoId = x.Mv.LanrovoId, Title = x.Mv.Title, ShortTitle = x.Mv.ShortTitle, HiResMoviePosterUrl = x.Mv.HiResMoviePosterUrl, Showtime = Basic(x.S), Movie = x.Mv })
            .ToList()));

        // MovieClient
        app.MapGet(M + "TrailerShowtimes/{movieId}/{theaterId}/{date}", (int movieId, int theaterId, string date) =>
        {
            if (Api.Date(date) is not DateTime day) return Api.Err(400);
            var shows = Store.Shows.Where(s => s.MovieId == movieId && s.TheaterId == theaterId).ToList();
            return Api.Ok(new TrailerShowtimesModel
            {
                Showtimes = shows.Where(s => s.Start.Date == day.Date).OrderBy(s => s.Start).Select(s => new ShowtimeByTrailer
                {
                    TheaterId = s.TheaterId, ShowtimeId = s.Id, LanrovoMovieId = s.MovieId, ShowTime = s.Start
                }).ToList(),
                NextAvailableShowDate = shows.Where(s => s.Start.Date > day.Date).Select(s => (DateTime?)s.Start.Date).Min()
            });
        });
        app.MapGet(M + "Movie/{id}", (int id) => Store.Movie(id) is Movie m ? Api.Ok(m) : Api.NotFound("The movie"));
        app.MapGet(M + "MoviePromos/{id}/{theaterId}/{customerId?}", (int id) => Api.Ok(Store.Data.Promos));
        app.MapGet(M + "MoviePromosV2/{id}/{customerId}", (int id) => Api.Ok(Store.Data.Promos));
        app.MapGet(M + "MoviePromosCS/{id}", (int id) => Api.Ok(Store.Data.Promos));
        app.MapGet(M + "MovieShowTimes/{movieId}/{theaterId}/{date}", (int movieId, int theaterId, string date) =>
            Api.Date(date) is not DateTime day ? Api.Err(400)
            : Store.Theater(theaterId) is Theater t ? Api.Ok(MovieShows(t, 0, movieId, day)) : Api.NotFound("The theater"));
        app.MapGet(M + "NearByShowTimesByTheater/{movieId}/{date}/{theaterId}/{include}", (int movieId, string date, int theaterId, bool include) =>
            Api.Date(date) is not DateTime day ? Api.Err(400)
            : Store.Theater(theaterId) is Theater t ? Api.Ok(Nearby(movieId, day, t.Latitude, t.Longitude, include ? 0 : t.Id)) : Api.NotFound("The theater"));
        app.MapGet(M + "NearByShowTimesByZip/{movieId}/{date}/{zip}", (int movieId, string date, string zip) =>
            Api.Date(date) is not DateTime day ? Api.Err(400)
            : Api.Ok(Store.Locate(zip) is CityStateLocation at ? Nearby(movieId, day, at.Latitude, at.Longitude) : new()));
        app.MapGet(M + "NearByShowTimesByGeoCoordinates/{movieId}/{date}/{lat}/{lon}", (int movieId, string date, string lat, string lon) =>
            Api.Date(date) is not DateTime day || Point(lat, lon) is not CityStateLocation at ? Api.Err(400) : Api.Ok(Nearby(movieId, day, at.Latitude, at.Longitude)));
        app.MapGet(M + "GetNearestTheaterIdByGeoCoordinates/{lat}/{lon}", (string lat, string lon) =>
            Point(lat, lon) is CityStateLocation at ? Api.Ok(Store.Near(at.Latitude, at.Longitude, 100).Select(x => x.T.Id).FirstOrDefault()) : Api.Err(400));
        app.MapGet(M + "MovieShowDatesByZip/{movieId}/{zip}", (int movieId, string zip) =>
        {
            var at = Store.Locate(zip);
            // An unknown zip leaves no nearby theaters, so no dates are returned. The geo route
            // below treats an unknown point as no filter instead.
            var near = at == null ? new() : Store.Near(at.Latitude, at.Longitude, Store.Data.NearbyMiles).Select(x => x.T.Id).ToList();
            return Api.Ok(Dates(Store.Shows.Where(s => s.MovieId == movieId && near.Contains(s.TheaterId))));
        });
        app.MapGet(M + "MovieShowDatesByGeoLocation/{movieId}/{lat}/{lon}", (int movieId, string lat, string lon) =>
        {
            var at = Point(lat, lon);
            var near = at == null ? null : Store.Near(at.Latitude, at.Longitude, Store.Data.NearbyMiles).Select(x => x.T.Id).ToList();
            return Api.Ok(Dates(Store.Shows.Where(s => s.MovieId == movieId && (near == null || near.Contains(s.TheaterId)))));
        });
        // The catch-all {**title} keeps slashes. It matches the slug of the title or of the last
        // path segment of LanrovoUrl.
        app.MapGet(M + "GetMovie/{**title}", (string title) =>
            Store.Data.Movies.FirstOrDefault(m => Store.Slug(m.Title) == Store.Slug(title) || Store.Slug(m.LanrovoUrl?.TrimEnd('/').Split('/').Last()) == Store.Slug(title)) is Movie m
                ? Api.Ok(m.LanrovoId) : Api.NotFound("The movie"));
        app.MapGet(M + "MovieBulletin/{id}", (int id) => Api.Ok(Store.Data.MovieBulletins.GetValueOrDefault(id)));
        app.MapGet(M + "GetHotMoviePanel", () =>
        {
            // The best seller by tickets wins, and ties go by featured order. With no now-showing
            // movie, the body is null.
            var hot = Store.Data.Movies.Where(m => m.FlagNowShowing).OrderByDescending(m => Sold(m.LanrovoId))
                .ThenBy(m => Store.Data.FeaturedMovieIds.IndexOf(m.LanrovoId) is var i && i >= 0 ? i : int.MaxValue).FirstOrDefault();
            return Api.Ok(hot == null ? null : new MovieMini { LanrovoId = hot.LanrovoId, Title = hot.Title, HiResMoviePosterUrl = hot.HiResMoviePosterUrl });
        });

        // MoviesClient
        app.MapGet(Ms + "FeaturedScrollerCS", () => Api.Ok(new FeaturedScroller
        {
            FeaturedMovies = Store.Data.FeaturedMovieIds.Select(Store.Movie).Where(m => m != null).Cast<BasicMovie>().ToList()
        }));
        app.MapGet(Ms + "MoviesByCategory/{category}", (string category) => Api.Ok(MoviesFor(category, null)));
        app.MapGet(Ms + "MoviesByZip/{zip}/{category}", (string zip, string category) => Api.Ok(MoviesFor(category, Store.Locate(zip))));
        app.MapGet(Ms + "MoviesByGeoCoordinates/{lat}/{lon}/{category}", (string lat, string lon, string category) => Api.Ok(MoviesFor(category, Point(lat, lon))));
        app.MapGet(Ms + "MovieCategories", () => Api.Ok(Store.Data.MovieCategories));
        app.MapGet(Ms + "GetMoviesFilters", () =>
        {
            var prints = Store.Shows.Select(s => s.PrintTypeName).Distinct().ToList();
            // Only formats that some showtime's print name contains, ignoring case, are listed.
            // "Virtual Reality" is added from shows or movie flags.
            var types = Formats.Where(f => prints.Any(p => p.Contains(f.Print, StringComparison.OrdinalIgnoreCase))).Select(f => f.Name).ToList();
            if (Store.Shows.Any(s => s.IsVR) || Store.Data.Movies.Any(m => m.FlagVirtualReality)) types.Add("Virtual Reality");
            List<FilterItem> Items(IEnumerable<string> values) => values.Where(v => !string.IsNullOrEmpty(v)).Distinct().OrderBy(v => v).Select(v => new FilterItem { Value = v, DisplayName = v }).ToList();
            return Api.Ok(new Dictionary<string, List<FilterItem>>
            {
                ["rating"] = Items(Store.Data.Movies.Select(m => m.MpaaRating)),
                ["genre"] = Items(Store.Data.Movies.SelectMany(m => m.Genres)),
                ["type"] = Items(types)
            });
        });

        // MobileClient
        app.MapGet(Mo + "OmniSearchResults/{terms}", (HttpContext c, string terms) =>
        {
            // Null fields never match.
            bool Has(string s) => s?.Contains(terms.Trim(), StringComparison.OrdinalIgnoreCase) == true;
            return Api.Ok(new OmniSearchResultsModel
            {
                Movies = Store.Data.Movies.Where(m => Has(m.Title)).ToList(),
                Theaters = Store.Data.Theaters.Where(t => Has(t.Name) || Has(t.City) || t.ZipCode == terms.Trim()).Select(t => Store.Basic(t)).ToList(),
                Rewards = Store.Data.Rewards.Where(r => !r.Disabled && Has(r.Name)).ToList(),
                CityStateLocations = Store.Data.Places.Where(p => Has(p.City) || p.Zip.StartsWith(terms.Trim())).ToList(),
                ContentPages = Store.Data.ContentPages.Where(p => Has(p.Title))
                    .Select(p => new APIContentPage { Title = p.Title, SideBarText = p.SideBarText, Url = p.Url?.Replace("{BaseUrl}", Api.BaseUrl(c)) }).ToList()
            });
        });
        app.MapGet(Mo + "Configuration/{platformId}", (HttpContext c, int platformId) => Api.Ok(new ConfigSettings
        {
            Settings = Store.Data.Settings.Select(s => new ConfigSetting { Name = s.Name, Value = s.Value?.Replace("{BaseUrl}", Api.BaseUrl(c)).Replace("{CardPublicKey}", CustomerRoutes.CardPublicKey()) }).ToList()
        }));
        app.MapPost(Mo + "RegisterMobileDevice", (HttpContext c) =>
        {
            var r = Api.Body<MobileRegistration>(c);
            if (string.IsNullOrEmpty(r?.DeviceId)) return Api.Err(400, ErrorCodeType.MobileRegistrationFailure, "A device id is needed.");
            // Registering again keeps the registration id and creation time. AuditDateUpdated
            // stays null until the device has been seen twice.
            var old = Store.Devices.GetValueOrDefault(r.DeviceId);
            r.MobileRegistrationId = old?.MobileRegistrationId ?? Store.NewId();
            r.AuditDateCreated = old?.AuditDateCreated ?? DateTime.UtcNow;
            r.AuditDateUpdated = old == null ? null : DateTime.UtcNow;
            return Api.Ok(Store.Devices[r.DeviceId] = r);
        });
        // An unseen device id is registered here instead of failing. The update time is always set
        // after the change.
        IResult Registration(string deviceId, Action<MobileRegistration> change)
        {
            if (!Store.Devices.TryGetValue(deviceId, out var r))
                Store.Devices[deviceId] = r = new MobileRegistration { DeviceId = deviceId, MobileRegistrationId = Store.NewId(), AuditDateCreated = DateTime.UtcNow };
            change(r);
            r.AuditDateUpdated = DateTime.UtcNow;
            return Api.Ok(r);
        }
        app.MapPost(Mo + "UpdateMobileRegistrationUser/{deviceId}/{customerId?}", (string deviceId, string customerId) =>
            Registration(deviceId, r => r.CustomerId = Api.Int(customerId)));
        app.MapPost(Mo + "UpdateMobileRegistrationLocation/{deviceId}/{lat?}/{lon?}", (string deviceId, string lat, string lon) =>
            Registration(deviceId, r => { r.Latitude = Api.Float(lat); r.Longitude = Api.Float(lon); }));
        app.MapPost(Mo + "UpdateMobileRegistrationDeviceSettings/{deviceId}/{platformId}/{push}/{version}", (string deviceId, int platformId, bool push, string version) =>
            Registration(deviceId, r => { r.PlatformId = platformId; r.EnablePushNotifications = push; r.AppVersionNumber = version; }));
        // An unknown category gives an empty list.
        app.MapPost(Mo + "Faqsv2/{category}", (string category) => Api.Ok(Store.Data.Faqs.GetValueOrDefault(category) ?? new()));
        app.MapGet(Mo + "MobileHomePromos", () => Api.Ok(Store.Data.Promos));
        app.MapGet(Mo + "MobileHomeFeaturedMovies", () => Api.Ok(Featured(0, null)));
        app.MapGet(Mo + "MobileBulletin", () => Api.Ok(Store.Data.Bulletin));
        app.MapGet(Mo + "IsDynamicHomeOrder/{time}", (string time) =>
            Api.Stamp(time) is DateTime at ? Api.Ok(Store.Shows.Any(s => s.Start >= at && s.Start <= at.AddHours(3))) : Api.Err(400));
        app.MapGet(Mo + "GetGenericMessages", () => Api.Ok(Store.Data.GenericMessages));
        app.MapGet(Mo + "GetGiftCardPageContent", () => Api.Ok(Store.Data.GiftCardContent));
    }
}
