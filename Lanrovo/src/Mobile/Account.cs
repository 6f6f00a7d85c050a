using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Common.Interfaces;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Services.Iterable;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;
using Plugin.Fingerprint.Abstractions;
using MobilePlatform = Lanrovo.Framework.Enums.Mobile.Platform;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// The member's sign-in and account data. The session token (and, for biometric and
    /// silent sign-in, the credentials) are kept in secure storage; the customer travels in the
    /// token on AuthenticatedServiceClient, so every API client sends it. Summary, club status,
    /// watch list and recommendations are loaded at sign-in and refreshed on request.
    /// </summary>
    public class Account
    {
        private const string TokenKey = "account_token";
        private const string CredentialsKey = "account_credentials";
        private const string DataDir = "data";
        private const string ConfirmationsFilename = "confirmations.json";

        private readonly IFileHandler _fileHandler;
        private readonly IFingerprint _fingerprint;
        private readonly object _sync = new object();
        private LocalConfirmations _localConfirmations;
        private bool _lightWeightWatchList;
        private DateTime _lastBiometricVerification = DateTime.MinValue;

        public static Account Instance { get; private set; }

        public event LoginStateChangedHandler LoginStateChanged;
        public event FavoriteTheaterToggledHandler FavoriteTheaterToggled;
        public event EventHandler ProfileUpdated;

        private Account(IFileHandler fileHandler, IFingerprint fingerprint)
        {
            _fileHandler = fileHandler;
            _fingerprint = fingerprint;
        }

        /// <summary>
        /// Creates the account and takes back a token saved by an earlier run (the member is not
        /// signed in until LoginSilentlyAsync confirms it). Expired sessions are renewed with the
        /// saved credentials.
        /// </summary>
        public static async Task InitializeAsync(IFileHandler fileHandler, IFingerprint fingerprint, IIterable iterable, IMobileAnalytics mobileAnalytics, IFirebasePerformance firebasePerformance)
        {
            var account = new Account(fileHandler, fingerprint);
            var savedToken = await account.ReadSecureAsync<CustomerTokenModel>(TokenKey);
            if (savedToken?.Customer != null)
            {
                AuthenticatedServiceClient.Token = savedToken;
            }
            AuthenticatedServiceClient.RenewAuthToken = account.RenewTokenAsync;
            Instance = account;
        }

        #region State
        public bool IsLoggedIn { get; private set; }

        public bool HasSavedToken => AuthenticatedServiceClient.Token?.Customer != null;

        public BasicCustomer Customer => IsLoggedIn ? AuthenticatedServiceClient.Token?.Customer : null;

        public string CustomerID => Customer?.Id.ToString();

        /// <summary>
        /// Loyalty calls are keyed by the customer id.
        /// </summary>
        public string LoyaltyID => Customer?.Id.ToString();

        public string CustomerGreeting => Customer == null ? "Welcome" : $"Hello, {Customer.FirstName}";

        public AccountSummary AccountSummary { get; private set; }

        public CustomerAccountStatus CustomerAcctStatus { get; private set; } = CustomerAccountStatus.CreateDefault();

        public CustomerSpecialEventInfo CustomerSpecialEventInfo { get; private set; }

        public bool HasDFBPasses => CustomerSpecialEventInfo?.PassQuantity > 0;

        /// <summary>
        /// In the tiered club (the platinum tier of Movie Club).
        /// </summary>
        public bool IsInMCP => IsLoggedIn && CustomerAcctStatus.HasSubscriptionMembership && CustomerAcctStatus.SubscriptionTier > 0;

        public bool HasInvalidPayment => IsLoggedIn && CustomerAcctStatus.HasInvalidPayment;

        /// <summary>
        /// Null for guests, which analytics report as "Guest".
        /// </summary>
        public string CustomerAnalyticsType => !IsLoggedIn ? null : CustomerAcctStatus.HasSubscriptionMembership ? "Movie Club" : "Movie Fan";

        public List<FavoriteTheater> Favorites => Customer?.FavoriteTheaters ?? new List<FavoriteTheater>();

        /// <summary>
        /// Null until loaded; after GetWatchList it may hold only the movie ids.
        /// </summary>
        public List<MovieMetaData> MoviesWatchList { get; private set; }

        public List<MovieMetaData> RecommendedMovies { get; private set; } = new List<MovieMetaData>();

        /// <summary>
        /// Set at sign-in when this device still has to be verified; the session is signed in
        /// again once it is.
        /// </summary>
        public bool ShouldRefreshSignIn { get; set; }

        public bool MFA_Verified { get; set; }

        public string AuthType => MobileApp.Instance?.Platform == MobilePlatform.iOS ? "Touch ID" : "Fingerprint";

        public string AuthTypeScanCaption => "fingerprint";
        #endregion

        #region Sign-in
        /// <summary>
        /// Signs in with the API; the token and (with saveCredentials) the credentials are kept for
        /// later runs. A device that must still be verified is signed in without its data.
        /// </summary>
        public async Task LoginAsync(string email, string password, bool useBiometrics, bool biometricVerified = false, bool saveCredentials = true)
        {
            await CustomerClient.CustomerV2Async(email, password);
            await WriteSecureAsync(TokenKey, AuthenticatedServiceClient.Token);
            if (saveCredentials)
            {
                await WriteSecureAsync(CredentialsKey, new Credentials { UserName = email, Password = password });
            }

            Settings.UseBiometrics = useBiometrics;
            if (biometricVerified)
            {
                _lastBiometricVerification = DateTime.Now;
            }

            await CompleteSignInAsync();
        }

        /// <summary>
        /// Confirms the saved session by reading the customer's details, renewing the token from
        /// the saved credentials when the service no longer accepts it. Auth failures are thrown.
        /// </summary>
        public async Task LoginSilentlyAsync()
        {
            var token = AuthenticatedServiceClient.Token;
            if (token?.Customer == null)
            {
                return;
            }

            var details = await CustomerClient.DetailsAsync(token.Customer.Id);
            if (details?.Data != null)
            {
                AuthenticatedServiceClient.Token.Customer = details.Data;
            }

            await WriteSecureAsync(TokenKey, AuthenticatedServiceClient.Token);
            await CompleteSignInAsync();
        }

        private async Task CompleteSignInAsync()
        {
            IsLoggedIn = true;
            ShouldRefreshSignIn = Customer.MFADeviceVerificationRequired;

            if (!ShouldRefreshSignIn)
            {
                await LoadAccountDataAsync();
            }

            MobileApp.Instance?.SetAnalyticsUser(Customer);
            InvokeLoginStateChanged(this, true);
        }

        private async Task LoadAccountDataAsync()
        {
            await TryLoadAsync(() => RefreshAccountSummary());
            await TryLoadAsync(RefreshSubscriptionStatus);
            await TryLoadAsync(() => GetWatchList(true));
            await TryLoadAsync(async () => CustomerSpecialEventInfo = (await CustomerClient.CustomerSpecialEventInfo(Customer.Id))?.Data);
        }

        /// <summary>
        /// A part that fails to load is logged and left empty; auth failures still end the
        /// sign-in.
        /// </summary>
        private static async Task TryLoadAsync(Func<Task> load)
        {
            try
            {
                await load();
            }
            catch (Exception ex) when (ex is not RestAuthException && ex is not RestUnauthorizedDeviceException)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        /// <summary>
        /// The handler AuthenticatedServiceClient calls when the service rejects the token.
        /// </summary>
        private async Task RenewTokenAsync()
        {
            var credentials = await LoadCredentials() ?? throw new InvalidOperationException("There are no saved credentials to renew the session with.");
            await CustomerClient.CustomerV2Async(credentials.UserName, credentials.Password);
            await WriteSecureAsync(TokenKey, AuthenticatedServiceClient.Token);
        }

        /// <summary>
        /// Ends the session and forgets the member's data; with clearCredentials the saved
        /// credentials (and biometric sign-in) go too.
        /// </summary>
        public void Logout(bool clearCredentials)
        {
            bool wasLoggedIn = IsLoggedIn;

            IsLoggedIn = false;
            AuthenticatedServiceClient.Token = null;
            RemoveSecure(TokenKey);
            if (clearCredentials)
            {
                RemoveSecure(CredentialsKey);
                Settings.UseBiometrics = false;
            }

            AccountSummary = null;
            CustomerAcctStatus = CustomerAccountStatus.CreateDefault();
            CustomerSpecialEventInfo = null;
            MoviesWatchList = null;
            RecommendedMovies = new List<MovieMetaData>();
            ShouldRefreshSignIn = false;
            MFA_Verified = false;

            if (wasLoggedIn)
            {
                InvokeLoginStateChanged(this, false);
            }
        }

        public void InvokeLoginStateChanged(object sender, bool isLoggedIn)
        {
            LoginStateChanged?.Invoke(sender, new LoginStateChangedArgs { IsLoggedIn = isLoggedIn });
        }

        public Task<Credentials> LoadCredentials() => ReadSecureAsync<Credentials>(CredentialsKey);

        /// <summary>
        /// Keeps saved credentials in step with a changed email or password, so renewing the
        /// session does not sign in with the old ones; nothing is saved when none were.
        /// </summary>
        public async Task UpdateSavedCredentialsAsync(string email, string password)
        {
            if (await LoadCredentials() != null)
            {
                await WriteSecureAsync(CredentialsKey, new Credentials { UserName = email, Password = password });
            }
        }

        public async Task<bool> GetHasSavedCredentials() => await LoadCredentials() != null;

        public async Task ResetPasswordAsync(string email)
        {
            await CustomerClient.ResetPasswordAsync(email);
        }
        #endregion

        #region Profile and agreements
        public async Task UpdateProfileAsync(ProfileUpdate request)
        {
            await CustomerClient.UpdateAsync(request);
            await WriteSecureAsync(TokenKey, AuthenticatedServiceClient.Token);
            ProfileUpdated?.Invoke(this, EventArgs.Empty);
        }

        public bool IsPrivacyPolicyAgreementRequired()
            => IsLoggedIn && (!Customer.HasAcceptedPolicy || IsOlder(Customer.PolicyDateUpdated, MobileApp.Instance?.Settings?.PrivacyPolicyLastModified));

        public bool IsTermsAndConditionsAgreementRequired()
            => IsLoggedIn && (!Customer.HasAcceptedTerms || IsOlder(Customer.TermsDateUpdated, MobileApp.Instance?.Settings?.AppTermsConditionsLastModified));

        private static bool IsOlder(DateTime? accepted, DateTime? lastModified)
            => lastModified.HasValue && (accepted ?? DateTime.MinValue) < lastModified.Value;

        /// <summary>
        /// Reads the customer's latest acceptance dates from the service first, so an agreement
        /// accepted elsewhere is not asked for again. Guests are never asked.
        /// </summary>
        public async Task<bool> IsAgreementRequiredAfterRenew()
        {
            if (!IsLoggedIn)
            {
                return false;
            }

            await TryLoadAsync(async () =>
            {
                var details = await CustomerClient.DetailsAsync(Customer.Id);
                if (details?.Data != null)
                {
                    AuthenticatedServiceClient.Token.Customer = details.Data;
                }
            });

            return IsPrivacyPolicyAgreementRequired() || IsTermsAndConditionsAgreementRequired();
        }

        public async Task UpdateTermsPolicy()
        {
            await CustomerClient.UpdateTermsPolicy(Customer.Id);
            await WriteSecureAsync(TokenKey, AuthenticatedServiceClient.Token);
        }

        public async Task<bool> EnrollMFA(int customerId) => await SetMFAEnrollment(customerId, true);

        public async Task<bool> UnenrollMFA(int customerId) => await SetMFAEnrollment(customerId, false);

        private async Task<bool> SetMFAEnrollment(int customerId, bool enroll)
        {
            var response = enroll ? await CustomerClient.EnrollMFA(customerId) : await CustomerClient.UnEnrollMFA(customerId);
            if (response?.Data == true && Customer != null)
            {
                Customer.MFAEnrolled = enroll;
                await WriteSecureAsync(TokenKey, AuthenticatedServiceClient.Token);
            }
            return response?.Data == true;
        }
        #endregion

        #region Account data
        public async Task RefreshAccountSummary(bool force = true)
        {
            if (IsLoggedIn && (force || AccountSummary == null))
            {
                AccountSummary = (await CustomerClient.AccountSummary(Customer.Id, MobileApp.Instance.Platform)).Data;
            }
        }

        public async Task RefreshSubscriptionStatus()
        {
            if (!IsLoggedIn)
            {
                return;
            }

            var status = (await ServiceHelper.GetService<ISubscriptionsClient>().SubscriptionStatusV2(Customer.Id)).Data;
            if (status != null)
            {
                status.UpdateAfterLoadingFromWebService();
                CustomerAcctStatus = status;
            }
        }

        public async Task GetCustomerMovieScroller()
        {
            if (IsLoggedIn)
            {
                RecommendedMovies = (await CustomerClient.CustomerMovieScroller(Customer.Id)).Data ?? new List<MovieMetaData>();
            }
        }

        /// <summary>
        /// Null when the order is not a special-event order.
        /// </summary>
        public async Task<SpecialEventConfirmation> GetSpecialEventConfirmation(long confirmation)
        {
            try
            {
                var response = await CustomerClient.SpecialEventConfirmation(Customer?.Email, confirmation);
                if (response?.Data?.CustomerSpecialEventInfo != null)
                {
                    CustomerSpecialEventInfo = response.Data.CustomerSpecialEventInfo;
                }
                return response?.Data;
            }
            catch (RestResourceNotFound)
            {
                return null;
            }
        }

        public async Task<MyConfirmatonMinisResponse> GetUpcomingTickets(bool includeOnline)
            => await GetConfirmationMinisAsync(includeOnline, DateTime.Today, DateTime.MaxValue, () => CustomerClient.UpcomingTicketsAsync(Customer.Id));

        public async Task<MyConfirmatonMinisResponse> GetConfirmationMinis(DateTime startTime, DateTime endTime, bool includeOnline)
            => await GetConfirmationMinisAsync(includeOnline, startTime, endTime, () => CustomerClient.TodayConfirmationsV2Async(Customer.Id, startTime, endTime, false));

        /// <summary>
        /// The orders kept on this device with a showtime in the window, and with includeOnline,
        /// when signed in, the member's orders on the service; an order on both is listed once.
        /// </summary>
        private async Task<MyConfirmatonMinisResponse> GetConfirmationMinisAsync(bool includeOnline, DateTime startTime, DateTime endTime, Func<Task<BaseResponse<ConfirmationMinis>>> load)
        {
            var result = new MyConfirmatonMinisResponse();
            if (includeOnline && IsLoggedIn)
            {
                var minis = (await load()).Data;
                result.TicketConfirmationMinis = minis?.TicketConfirmationMinis ?? new List<TicketConfirmationMini>();
                result.ConcessionConfirmationMinis = minis?.ConcessionConfirmationMinis ?? new List<ConcessionConfirmationMini>();
                result.IncludesOnlineConfirmations = true;
            }
            result.TicketConfirmationMinis.AddRange(GetLocalTicketConfirmations(true)
                .Where(x => x.Showtimes.Any(s => s.StartTime >= startTime && s.StartTime <= endTime) && !result.TicketConfirmationMinis.Any(m => m.Confirmation == x.Confirmation))
                .Select(x => x.ToTicketConfirmationMini()));
            result.ConcessionConfirmationMinis.AddRange(GetLocalConcessionsConfirmations(true)
                .Where(x => x.StartTime >= startTime && x.StartTime <= endTime && !result.ConcessionConfirmationMinis.Any(m => m.Confirmation == x.Confirmation))
                .Select(x => x.ToMiniConcessionConfirmation()));
            return result;
        }
        #endregion

        #region Favorite theaters
        public bool IsFavorite(BasicTheater theater) => theater != null && Favorites.Any(x => x.Id == theater.Id);

        /// <summary>
        /// Adds the theater to the member's favorites, or removes it when it is one, on the
        /// service and in the account, then raises FavoriteTheaterToggled.
        /// </summary>
        public async Task ToggleFavoriteAsync(BasicTheater theater, object sender = null)
        {
            if (!IsLoggedIn || theater == null)
            {
                return;
            }

            bool isFavorite = !IsFavorite(theater);
            if (isFavorite)
            {
                await CustomerClient.AddFavoriteAsync(Customer.Id, theater.Id);
                var favorite = JsonConvert.DeserializeObject<FavoriteTheater>(JsonConvert.SerializeObject(theater));
                favorite.Rank = Favorites.Count + 1;
                Customer.FavoriteTheaters ??= new List<FavoriteTheater>();
                Customer.FavoriteTheaters.Add(favorite);
            }
            else
            {
                await CustomerClient.RemoveFavoriteAsync(Customer.Id, theater.Id);
                Customer.FavoriteTheaters?.RemoveAll(x => x.Id == theater.Id);
            }

            await WriteSecureAsync(TokenKey, AuthenticatedServiceClient.Token);
            FavoriteTheaterToggled?.Invoke(this, new FavoriteTheaterToggledArgs { IsFavorite = isFavorite, Theater = theater, Sender = sender });
        }
        #endregion

        #region Watch list
        public bool IsMovieInWatchList(int lanrovoId) => MoviesWatchList?.Any(m => m.LanrovoId == lanrovoId) == true;

        /// <summary>
        /// True while the watch list holds only movie ids (or is not loaded), so screens that show
        /// the movies load it in full first.
        /// </summary>
        public bool IsLightWeightWatchList() => MoviesWatchList == null || _lightWeightWatchList;

        /// <summary>
        /// Loads the ids of the watched movies, which is all IsMovieInWatchList needs.
        /// </summary>
        public async Task GetWatchList(bool force)
        {
            if (IsLoggedIn && (force || MoviesWatchList == null || MoviesWatchList.Count == 0))
            {
                var ids = (await CustomerClient.GetCustomerWatchListMovieIds(Customer.Id)).Data ?? new List<int>();
                MoviesWatchList = ids.Select(id => new MovieMetaData { LanrovoId = id }).ToList();
                _lightWeightWatchList = true;
            }
        }

        /// <summary>
        /// Loads the watched movies in full.
        /// </summary>
        public async Task GetCustomerWatchList(bool force)
        {
            if (IsLoggedIn && (force || IsLightWeightWatchList()))
            {
                MoviesWatchList = (await CustomerClient.GetCustomerWatchList(Customer.Id)).Data ?? new List<MovieMetaData>();
                _lightWeightWatchList = false;
            }
        }

        public async Task AddMovieToWatchListAsync(int lanrovoId)
        {
            if (!IsLoggedIn || IsMovieInWatchList(lanrovoId))
            {
                return;
            }

            var movie = (await CustomerClient.AddMovieToWatchList(Customer.Id, lanrovoId)).Data ?? new MovieMetaData { LanrovoId = lanrovoId };
            MoviesWatchList ??= new List<MovieMetaData>();
            MoviesWatchList.Add(movie);
        }
        #endregion

        #region Biometrics
        public Task<bool> IsBiometricsEnabled() => _fingerprint?.IsAvailableAsync() ?? Task.FromResult(false);

        /// <summary>
        /// True when the member chose biometric sign-in and the device can do it.
        /// </summary>
        public async Task<bool> ShouldUseBiometrics() => Settings.UseBiometrics && await IsBiometricsEnabled();

        public async Task<FingerprintAuthenticationResult> BiometricVerifyAsync(string reason, string cancel)
        {
            var result = await _fingerprint.AuthenticateAsync(new AuthenticationRequestConfiguration(reason, cancel));
            if (result.Authenticated)
            {
                _lastBiometricVerification = DateTime.Now;
            }
            return result;
        }

        /// <summary>
        /// True once TouchIdExpireMinutes have passed since the last successful check.
        /// </summary>
        public Task<bool> BiometricVerificationExpired()
            => Task.FromResult(DateTime.Now - _lastBiometricVerification > TimeSpan.FromMinutes(MobileApp.Instance.Settings.TouchIdExpireMinutes));
        #endregion

        #region Local confirmations
        /// <summary>
        /// Orders made on this device, kept in its data folder so they show without a connection.
        /// </summary>
        private class LocalConfirmations
        {
            public List<TicketConfirmation> Tickets { get; set; } = new List<TicketConfirmation>();
            public List<ConcessionConfirmation> Concessions { get; set; } = new List<ConcessionConfirmation>();
        }

        public void SaveTicketConfirmationLocally(TicketConfirmation confirmation)
        {
            if (confirmation == null)
            {
                return;
            }

            SaveLocally(local =>
            {
                local.Tickets.RemoveAll(x => x.Confirmation == confirmation.Confirmation);
                local.Tickets.Add(confirmation);
            });
        }

        public void SaveConcessionsConfirmationLocally(ConcessionConfirmation confirmation)
        {
            if (confirmation == null)
            {
                return;
            }

            SaveLocally(local =>
            {
                local.Concessions.RemoveAll(x => x.Confirmation == confirmation.Confirmation);
                local.Concessions.Add(confirmation);
            });
        }

        private void SaveLocally(Action<LocalConfirmations> change)
        {
            lock (_sync)
            {
                var local = LoadLocalConfirmations();
                change(local);
                try
                {
                    _fileHandler.WriteAllText(DataDir, ConfirmationsFilename, JsonConvert.SerializeObject(local));
                }
                catch (Exception ex)
                {
                    MobileApp.Instance?.LogException(ex);
                }
            }
        }

        /// <summary>
        /// With upcomingOnly, orders whose showtimes all started before today are left out.
        /// </summary>
        public List<TicketConfirmation> GetLocalTicketConfirmations(bool upcomingOnly)
        {
            lock (_sync)
            {
                return LoadLocalConfirmations().Tickets
                    .Where(x => !upcomingOnly || x.Showtimes?.Any(s => s.StartTime >= DateTime.Today) == true)
                    .ToList();
            }
        }

        public List<ConcessionConfirmation> GetLocalConcessionsConfirmations(bool upcomingOnly)
        {
            lock (_sync)
            {
                return LoadLocalConfirmations().Concessions
                    .Where(x => !upcomingOnly || x.StartTime >= DateTime.Today)
                    .ToList();
            }
        }

        private LocalConfirmations LoadLocalConfirmations()
        {
            if (_localConfirmations == null)
            {
                try
                {
                    if (_fileHandler.FileExists(DataDir, ConfirmationsFilename))
                    {
                        _localConfirmations = JsonConvert.DeserializeObject<LocalConfirmations>(_fileHandler.ReadAllText(DataDir, ConfirmationsFilename));
                    }
                }
                catch (Exception ex)
                {
                    MobileApp.Instance?.LogException(ex);
                }
                _localConfirmations ??= new LocalConfirmations();
            }
            return _localConfirmations;
        }
        #endregion

        #region Helpers
        private static ICustomerClient CustomerClient => ServiceHelper.GetService<ICustomerClient>();

        /// <summary>
        /// Secure storage that cannot be read counts as empty; the failure is logged.
        /// </summary>
        private async Task<T> ReadSecureAsync<T>(string key) where T : class
        {
            try
            {
                var json = await SecureStorage.Default.GetAsync(key);
                return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
                return null;
            }
        }

        private async Task WriteSecureAsync(string key, object value)
        {
            try
            {
                await SecureStorage.Default.SetAsync(key, JsonConvert.SerializeObject(value));
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }

        private void RemoveSecure(string key)
        {
            try
            {
                SecureStorage.Default.Remove(key);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
            }
        }
        #endregion
    }
}
