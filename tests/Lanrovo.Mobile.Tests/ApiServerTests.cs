/*
 * Runs the app's real API clients against a separate API server process that ApiServerFixture
 * starts once for the class. Use is called before each test to aim the clients at it with no one
 * signed in. Most tests register a new customer under a random email, so runs do not collide with
 * each other or with the server's sample data. The tests then check searches, showtimes, loyalty
 * redemptions, purchases and memberships. Purchases and memberships go through the server's web
 * forms over a plain HttpClient, after which the clients must see the result.
 */
using System.Net;
using System.Text.RegularExpressions;
using Lanrovo.Framework.Enums.Loyalty;
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Platform = Lanrovo.Framework.Enums.Mobile.Platform;

namespace Lanrovo.Mobile.Tests;

/// <summary>
/// Each client area through the app's real clients against the API server stand-in.
/// </summary>
public class ApiServerTests : IClassFixture<ApiServerFixture>
{
    private readonly ApiServerFixture _server;
    private readonly CustomerClient _customers = new();

    public ApiServerTests(ApiServerFixture server)
    {
        _server = server;
        _server.Use();
    }

    /// <summary>
    /// Registering stores the new customer's token in the static token shared by all clients, so
    /// later calls run as that customer.
    /// </summary>
    private async Task<CustomerTokenModel> Register()
    {
        // The N format writes the Guid as 32 hex digits with no dashes, making each email unique.
        string email = $"fan{Guid.NewGuid():N}@example.com";
        return (await _customers.CreateAsync("Ann", "Lee", email, "movies42", "3125550100", "60601")).Data;
    }

    [Fact]
    public async Task RegisterThenSignInChecksThePassword()
    {
        var created = await Register();
        // Clears the token left by registration so that sign-in starts signed out.
        AuthenticatedServiceClient.Token = null;

        var signedIn = await _customers.CustomerV2Async(created.Customer.Email, "movies42");

        Assert.Equal(created.Customer.Id, signedIn.Data.Customer.Id);
        // Each sign-in issues a new token, even for the same customer.
        Assert.NotEqual(created.Token, signedIn.Data.Token);
        await Assert.ThrowsAsync<RestAuthException>(() => _customers.CustomerV2Async(created.Customer.Email, "movies43"));
        await Assert.ThrowsAsync<RestResourceConflict>(() => _customers.CreateAsync("Ann", "Lee", created.Customer.Email, "movies42", "3125550100", "60601"));
    }

    [Fact]
    public async Task CustomerDataNeedsItsOwnToken()
    {
        var first = await Register();
        await Register();

        // The second registration replaced the stored token, so asking for the first customer's
        // watch list with it is refused.
        await Assert.ThrowsAsync<RestAuthException>(() => _customers.GetCustomerWatchListMovieIds(first.Customer.Id));
    }

    [Fact]
    public async Task TheatersAreFoundNearAZipCodeNearestFirst()
    {
        var results = (await new TheaterClient().SearchByCityStateZipAsync("60601", 25, 10)).Data;

        var theaters = results.Theaters;
        Assert.Equal("Lanrovo Lakeshore 14", theaters[0].Name);
        Assert.DoesNotContain(theaters, t => t.ZipCode == "75234");
        // Distances must already be in ascending order, nearest first.
        Assert.Equal(theaters.Select(t => t.Distance).OrderBy(d => d), theaters.Select(t => t.Distance));
    }

    [Fact]
    public async Task ShowtimesAreFilteredByTheaterMovieAndDate()
    {
        var date = DateTime.Today.AddDays(1);

        var atTheater = (await new TheaterClient().TheaterShowTimes(1, date)).Data;
        var nearby = (await new MovieClient().NearByShowTimesByZip(101, date, "60601")).Data;

        var starts = atTheater.ShowtimesByMovieIds.SelectMany(m => m.ShowtimesByPrintType).SelectMany(p => p.Showtimes).Select(s => s.StartTime.Date);
        Assert.NotEmpty(starts);
        // Both queries ask for the same day, and every returned start time must fall on that date.
        Assert.All(starts, d => Assert.Equal(date, d));
        Assert.NotEmpty(nearby);
        Assert.DoesNotContain(nearby, n => n.Theater.ZipCode == "75234");
        Assert.All(nearby.SelectMany(n => n.Showtimes).SelectMany(p => p.Showtimes), s => Assert.Equal(date, s.StartTime.Date));
    }

    [Fact]
    public async Task RedeemingTakesThePointsAndRefusesWithoutEnough()
    {
        var customer = (await Register()).Customer;
        // Caching is off, so the second summary reads the balance after the redemption instead of
        // an earlier answer.
        var loyalty = new LoyaltyClient { UseCaching = false };
        int before = (await loyalty.Summaryv4Async(customer.Id, Platform.Android, 10, 10)).Data.PointsAvailable;

        var redeemed = (await loyalty.RedeemRewardv2Async(customer.Id, 301)).Data;
        var refused = (await loyalty.RedeemRewardv2Async(customer.Id, 301)).Data;

        // A new customer starts at 100 points. Reward 301 takes all of them, so the second
        // redemption is refused for lack of points.
        Assert.Equal(100, before);
        Assert.Equal(LoyaltyRedemptionResultType.RedemptionSuccess, redeemed.Result);
        Assert.Equal(0, (await loyalty.Summaryv4Async(customer.Id, Platform.Android, 10, 10)).Data.PointsAvailable);
        Assert.Equal(LoyaltyRedemptionResultType.RedemptionFailedNotEnoughPoints, refused.Result);
    }

    /// <summary>
    /// Opens one of the server's web pages for the signed-in customer and posts its form.
    /// </summary>
    private async Task<HttpResponseMessage> PostPage(string path, CustomerTokenModel token, Func<string, Dictionary<string, string>> form)
    {
        // Redirects are not followed, so the test can read the redirect's Location header.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        // Appends the customer id and token as query parameters, joined with & when the path
        // already has a query.
        string url = $"{_server.Address}{path}{(path.Contains('?') ? '&' : '?')}CustomerId={token.Customer.Id}&Token={token.Token}";
        string page = await http.GetStringAsync(url);
        // The form is built from the page just fetched, so the caller can use field names that the
        // page generates.
        return await http.PostAsync(url, new FormUrlEncodedContent(form(page)));
    }

    [Fact]
    public async Task ATicketPurchaseIsListedInTheHistory()
    {
        var token = await Register();
        var show = (await new TheaterClient().TheaterShowTimes(1, DateTime.Today.AddDays(1))).Data
            .ShowtimesByMovieIds.SelectMany(m => m.ShowtimesByPrintType).SelectMany(p => p.Showtimes).First();

        var done = await PostPage($"/TicketSeatMap/Mobile?ShowtimeId={show.Id}", token, page => new()
        {
            ["email"] = token.Customer.Email,
            [Regex.Match(page, "name=\"(q\\d+)\"").Groups[1].Value] = "2"
        });
        var history = (await _customers.PurchaseHistory(token.Customer.Id, 0, 10)).Data;

        Assert.Equal(HttpStatusCode.Redirect, done.StatusCode);
        // The confirmation number comes from the redirect's cnum parameter and must match the
        // single ticket in the history.
        string cnum = Regex.Match(done.Headers.Location.ToString(), "cnum=(\\d+)").Groups[1].Value;
        var ticket = Assert.Single(history.TicketConfirmations);
        Assert.Equal(cnum, ticket.Confirmation.ToString());
        Assert.Equal(2, ticket.Showtimes.Single().Tickets.Sum(t => t.Quantity));
    }

    [Fact]
    public async Task AMembershipCanBePausedOnceJoined()
    {
        var token = await Register();
        var subscriptions = new SubscriptionsClient { UseCaching = false };

        // Joins through the sign-up form before the client pauses the membership.
        await PostPage("/subscriptions/mobile?mode=SignUp", token, page => new() { ["plan"] = "1", ["card"] = "4111111111111111" });
        var paused = (await subscriptions.ChangeMembership(token.Customer.Id, Lanrovo.Framework.Enums.Subscriptions.Action.PauseMembership)).Data;
        var status = (await subscriptions.SubscriptionStatusV2(token.Customer.Id)).Data;

        Assert.NotNull(paused);
        // Accepts either a pause that is waiting to start or one already in effect.
        Assert.True(status.HasPendingPause || status.IsPaused);
    }
}
