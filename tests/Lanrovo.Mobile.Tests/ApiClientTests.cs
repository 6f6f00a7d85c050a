/*
 * Checks the app's API clients against a LoopbackServer. Each test queues answers, makes client
 * calls, then inspects the recorded requests, the returned data or the thrown exception. The
 * constructor points HttpServiceClient's static address at a fresh server and clears the static
 * token and renewal hook, and Dispose clears them again, because every client shares these
 * statics. Test parallelization is off for the whole assembly, so no two tests change those
 * statics at once.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json.Linq;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanrovo.Mobile.Tests;

/// <summary>
/// The request a client builds and how HttpServiceClient reads the answer.
/// </summary>
public class ApiClientTests : IDisposable
{
    /// <summary>
    /// Each test gets a new server, since xUnit builds a new class instance for each test.
    /// </summary>
    private readonly LoopbackServer _server = new();

    public ApiClientTests()
    {
        HttpServiceClient.GlobalServiceAddress = _server.Address;
        HttpServiceClient.OverrideServiceAddress = null;
        AuthenticatedServiceClient.Token = null;
        AuthenticatedServiceClient.RenewAuthToken = null;
    }

    public void Dispose()
    {
        AuthenticatedServiceClient.Token = null;
        AuthenticatedServiceClient.RenewAuthToken = null;
        _server.Dispose();
    }

    [Fact]
    public async Task GetBuildsPathAndSignsTheRequest()
    {
        // Queued answers are used in order, one per request.
        _server.Answer(200, "{\"Messages\":[],\"Data\":{\"Id\":42,\"Name\":\"Lakeside 12\"}}");

        var response = await new TheaterClient().GetAsync(42);

        Assert.Equal("Lakeside 12", response.Data.Name);
        var request = Assert.Single(_server.Requests);
        Assert.Equal("GET", request.Method);
        Assert.Equal("/Base/Theater/42", request.Path);
        // The signature text is the method, json, the path without its leading slash, the CMSTIME
        // header and the body, joined by newlines. A GET has an empty body.
        string signed = string.Join("\n", "GET", "json", "Base/Theater/42", request.Headers["CMSTIME"], "");
        Assert.Equal(ServiceSecurity.Encode(signed, ""), request.Headers["CMSSIG"]);
        // With no token stored, no CMSTAG header is sent.
        Assert.False(request.Headers.ContainsKey("CMSTAG"));
    }

    [Fact]
    public async Task SignInPostsCredentialsAndLaterCallsCarryTheToken()
    {
        // The sign-in answer lists the favourite theatres with rank 2 before rank 1.
        _server.Answer(200, "{\"Messages\":[],\"Data\":{\"Token\":\"tok-1\",\"TokenExpireDate\":\"2030-01-01T00:00:00Z\",\"Customer\":{\"Id\":7,\"FavoriteTheaters\":[{\"Id\":2,\"Rank\":2},{\"Id\":1,\"Rank\":1}]}}}");
        var client = new CustomerClient();

        await client.CustomerV2Async("ann@example.com", "secret12");
        await client.GetCustomerWatchListMovieIds(7);

        var signIn = _server.Requests[0];
        Assert.Equal(("POST", "/Base/Customer/Customerv2/"), (signIn.Method, signIn.Path));
        Assert.Equal("ann@example.com", (string)JObject.Parse(signIn.Body)["username"]);
        // For a POST, the JSON body is the last part of the signed text.
        Assert.Equal(ServiceSecurity.Encode(string.Join("\n", "POST", "json", "Base/Customer/Customerv2/", signIn.Headers["CMSTIME"], signIn.Body), null), signIn.Headers["CMSSIG"]);
        // Sign-in stored its token in the static Token, so the second call carries it in CMSTAG.
        Assert.Equal("tok-1", _server.Requests[1].Headers["CMSTAG"]);
        // The favourites are reordered so that the rank 1 theatre comes first.
        Assert.Equal(new[] { 1, 2 }, AuthenticatedServiceClient.Token.Customer.FavoriteTheaters.Select(t => t.Id));
    }

    [Theory]
    [InlineData(400, typeof(RestBadRequest))]
    [InlineData(401, typeof(RestAuthException))]
    [InlineData(403, typeof(RestUnauthorizedDeviceException))]
    [InlineData(404, typeof(RestResourceNotFound))]
    [InlineData(500, typeof(RestInternalServerError))]
    [InlineData(502, typeof(RestUnknownServiceException))]
    public async Task ErrorStatusBecomesItsException(int status, Type expected)
    {
        _server.Answer(status, "");

        var ex = await Assert.ThrowsAnyAsync<RestServiceResponseException>(() => new TheaterClient().AmenitiesAsync(3));

        Assert.IsType(expected, ex);
        // Besides its type, the exception keeps the status as text and the request path without
        // its leading slash.
        Assert.Equal(status.ToString(), ex.StatusCode);
        Assert.Equal("Base/Theater/Amenities/3", ex.RequestUrl);
    }

    [Fact]
    public async Task ConflictAndLockoutCarryTheServersMessage()
    {
        // There are two answers, used by the two calls in order: 409 for the create and 423 for
        // the sign-in. Each exception takes its text from the body's Messages.
        _server.Answer(409, "{\"Messages\":[{\"ErrorCode\":0,\"Type\":1,\"Message\":\"Email already registered\"}]}");
        _server.Answer(423, "{\"Messages\":[{\"ErrorCode\":0,\"Type\":1,\"Message\":\"Account locked\"}]}");
        var client = new CustomerClient();

        var conflict = await Assert.ThrowsAsync<RestResourceConflict>(() => client.CreateAsync("A", "B", "a@b.com", "secret12", "3125550100", "60601"));
        var locked = await Assert.ThrowsAsync<AccountLockedOutException>(() => client.CustomerV2Async("a@b.com", "wrong"));

        Assert.Equal("Email already registered", conflict.FriendlyMessage.Trim());
        Assert.Equal("Account locked", locked.ErrorMessage.Trim());
    }

    [Fact]
    public async Task UnreachableServerIsAnInvocationError()
    {
        // The port was free a moment ago and nothing listens on it, so the connection fails.
        HttpServiceClient.GlobalServiceAddress = $"http://127.0.0.1:{LoopbackServer.FreePort()}";

        await Assert.ThrowsAsync<RestServiceInvocationException>(() => new MobileClient().GetBulletinAsync());
    }

    [Fact]
    public async Task AuthFailureRenewsTheTokenOnceAndRetries()
    {
        int renewals = 0;
        // The renewal hook only counts calls. The queued 401 then 200 make the first request fail
        // and the retry succeed.
        AuthenticatedServiceClient.RenewAuthToken = () => { renewals++; return Task.CompletedTask; };
        _server.Answer(401, "");
        _server.Answer(200, "{\"Messages\":[],\"Data\":[5,9]}");

        var response = await new CustomerClient().GetCustomerWatchListMovieIds(7);

        Assert.Equal(new[] { 5, 9 }, response.Data);
        Assert.Equal(1, renewals);
        Assert.Equal(2, _server.Requests.Count);

        // When the token expires again later, it is renewed again.
        _server.Answer(401, "");
        _server.Answer(200, "{\"Messages\":[],\"Data\":[3]}");
        Assert.Equal(new[] { 3 }, (await new CustomerClient().GetCustomerWatchListMovieIds(7)).Data);
        // The renewal count rises by one per expiry, not once per client.
        Assert.Equal(2, renewals);
    }

    [Fact]
    public async Task FailedSignInIsNotRetried()
    {
        AuthenticatedServiceClient.RenewAuthToken = () => Task.CompletedTask;
        _server.Answer(401, "");

        // Even with a renewal hook set, a 401 on sign-in is thrown at once without a retry.
        await Assert.ThrowsAsync<RestAuthException>(() => new CustomerClient().CustomerV2Async("a@b.com", "wrong"));

        Assert.Single(_server.Requests);
    }
}
