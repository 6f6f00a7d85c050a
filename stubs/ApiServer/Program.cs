// Stand-in for the app's mobile API server (the service behind Web/Umbraco/Mobile/ApiClients), its
// web checkout pages and the marketing (Iterable) service, written from the app's clients and
// models: an ASP.NET Core minimal API on 127.0.0.1 over an in-memory store.
// Settings: --port / LANROVO_API_PORT (default 5080), --data / LANROVO_API_DATA (default
// sample-data.json beside the program), --token-minutes / LANROVO_API_TOKEN_MINUTES (default 1440).
using System.Security.Cryptography;
using System.Text;

namespace Lanrovo.ApiServer
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var cfg = builder.Configuration;
            int port = int.TryParse(cfg["port"] ?? cfg["LANROVO_API_PORT"], out var p) ? p : 5080;
            string dataPath = cfg["data"] ?? cfg["LANROVO_API_DATA"] ?? Path.Combine(AppContext.BaseDirectory, "sample-data.json");
            if (double.TryParse(cfg["token-minutes"] ?? cfg["LANROVO_API_TOKEN_MINUTES"], System.Globalization.CultureInfo.InvariantCulture, out var minutes))
                Store.TokenLifetime = TimeSpan.FromMinutes(minutes);
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);

            Store.Load(dataPath);
            var app = builder.Build();
            var gate = new SemaphoreSlim(1, 1);

            app.Use(async (ctx, next) =>
            {
                // Iterable paths that start with a slash arrive as "//api/..."; everything else keeps its segments.
                string path = "/" + ctx.Request.Path.Value.TrimStart('/');
                string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                ctx.Items["body"] = body;
                if (path.StartsWith("/Base/", StringComparison.OrdinalIgnoreCase) && !Api.SignatureOk(ctx.Request, path[1..], body))
                {
                    await Api.Err(400, ErrorCodeType.AuthorizationFailureHeader, "The request signature (CMSTIME, CMSSIG) is missing or wrong.").ExecuteAsync(ctx);
                    return;
                }
                // An empty inner segment is a null value the client left out; "-" stands for it in the routes.
                var segments = path.Split('/');
                ctx.Request.Path = string.Join('/', segments.Select((s, i) => s.Length == 0 && i > 0 && i < segments.Length - 1 ? "-" : s));
                await gate.WaitAsync();
                try { await next(); }
                finally { gate.Release(); }
            });
            app.UseRouting();

            CustomerRoutes.Map(app);
            CatalogRoutes.Map(app);
            LoyaltyRoutes.Map(app);
            SubscriptionRoutes.Map(app);
            WebRoutes.Map(app);

            app.Lifetime.ApplicationStarted.Register(() =>
                Console.WriteLine($"Lanrovo API stand-in listening on {string.Join(", ", app.Urls)} with data {dataPath}"));
            app.Run();
        }
    }

    /// <summary>The answer envelope, the request signature and the token check that HttpServiceClient expects.</summary>
    public static class Api
    {
        public static IResult Ok<T>(T data, string note = null)
        {
            var r = new BaseResponse<T> { Data = data };
            if (note != null) r.Messages.Add(new StatusMessage { Type = MessageType.Information, Message = note });
            return Json(r, 200);
        }

        /// <summary>An error status with the envelope carrying the friendly text (read for 409 and 423).</summary>
        public static IResult Err(int status, ErrorCodeType code = ErrorCodeType.Ok, string message = null)
        {
            var r = new BaseResponse();
            if (message != null) r.Messages.Add(new StatusMessage { ErrorCode = code, Type = MessageType.Error, Message = message });
            return Json(r, status);
        }

        public static IResult NotFound(string what) => Err(404, ErrorCodeType.InputValidationFailure, what + " was not found.");

        static IResult Json(object o, int status) => Results.Text(JsonConvert.SerializeObject(o), "application/json", Encoding.UTF8, status);

        public static string Body(HttpContext c) => c.Items["body"] as string ?? "";

        /// <summary>The JSON body as T, or default when it is missing or not JSON.</summary>
        public static T Body<T>(HttpContext c)
        {
            try { return JsonConvert.DeserializeObject<T>(Body(c)); }
            catch (JsonException) { return default; }
        }

        /// <summary>A nullable number from a path segment ("-" or empty is null).</summary>
        public static int? Int(string s) => int.TryParse(s, out var i) ? i : null;
        public static float? Float(string s) => float.TryParse(s?.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : null;
        /// <summary>A date written by DateTimeExtensions.ToUrlString (M-d-yyyy).</summary>
        public static DateTime? Date(string s) => DateTime.TryParseExact(s, "M-d-yyyy", null, System.Globalization.DateTimeStyles.None, out var d) ? d : null;
        /// <summary>A time written by HttpServiceClient.FormatTimestamp (UTC yyyyMMddTHHmmssZ), as local time.</summary>
        public static DateTime? Stamp(string s) => DateTime.TryParseExact(s, "yyyyMMdd'T'HHmmss'Z'", null,
            System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out var d) ? d.ToLocalTime() : null;

        /// <summary>
        /// CMSSIG must be the Base64 HMAC-SHA256, under the empty key the app holds, of the ASCII of
        /// verb, "json", resource, CMSTIME and body joined by newlines.
        /// </summary>
        public static bool SignatureOk(HttpRequest r, string resource, string body)
        {
            string time = r.Headers["CMSTIME"], sig = r.Headers["CMSSIG"];
            if (string.IsNullOrEmpty(time) || string.IsNullOrEmpty(sig)) return false;
            string input = string.Join("\n", r.Method, "json", resource, time, body);
            using var hmac = new HMACSHA256(Array.Empty<byte>());
            var expected = Convert.ToBase64String(hmac.ComputeHash(input.Select(ch => ch <= 127 ? (byte)ch : (byte)63).ToArray()));
            return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(sig));
        }

        public static Session SessionOf(HttpContext c) =>
            Store.Sessions.TryGetValue(c.Request.Headers["CMSTAG"].ToString(), out var s) && s.Expires > DateTime.UtcNow ? s : null;

        /// <summary>
        /// Runs <paramref name="f"/> for the signed-in customer: CMSTAG must name a live session of
        /// <paramref name="customerId"/> (any customer when it is 0 or less), else 401; a customer
        /// enrolled in MFA whose device is not verified gets 403 unless <paramref name="anyDevice"/>.
        /// </summary>
        public static IResult Signed(HttpContext c, int customerId, Func<Member, IResult> f, bool anyDevice = false)
        {
            string tag = c.Request.Headers["CMSTAG"];
            if (string.IsNullOrEmpty(tag)) return Err(401, ErrorCodeType.AuthorizationFailureHeader, "Please sign in.");
            if (!Store.Sessions.TryGetValue(tag, out var s)) return Err(401, ErrorCodeType.AuthorizationFailureToken, "Your session is not valid. Please sign in again.");
            if (s.Expires <= DateTime.UtcNow)
            {
                Store.Sessions.Remove(tag);
                return Err(401, ErrorCodeType.AuthorizationFailureExpiredToken, "Your session has expired. Please sign in again.");
            }
            if ((customerId > 0 && customerId != s.CustomerId) || !Store.Members.TryGetValue(s.CustomerId, out var m))
                return Err(401, ErrorCodeType.AuthorizationFailureToken, "This session belongs to another account.");
            if (!anyDevice && !s.DeviceVerified)
                return Err(403, ErrorCodeType.UnauthorizedMobileDevice, "Verify this device with the code we send you.");
            return f(m);
        }

        public static string BaseUrl(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";
    }
}
