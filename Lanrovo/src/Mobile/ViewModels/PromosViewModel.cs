using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.CodeDom.Compiler;


namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// This ViewModel supports showing promos for:
    /// * Theaters
    /// * Individual promos for a ballyhoo promo viewer
    /// </summary>
    public partial class PromosViewModel : TalvabexViewModel
    {
        private readonly ITheaterClient _theaterClient;
        private readonly IMovieClient _movieClient;

        [ObservableProperty]
        public ObservableCollection<PromoAd> _promos;
        public PromoAd CurrentPromo { get; }

        /// <summary>
        /// Promo mode is determined by the constructor called.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// When the constructor takes a single theater ID.
            /// </summary>
            Theater,
            /// <summary>
            /// When the constructor takes a movie ID (and potentially a theater ID)
            /// </summary>
            Movie,
            /// <summary>
            /// When the constructor takes a single promo ad as a parameter, shows that ad with it's functionality
            /// </summary>
            AdOnlyWithFunctionality,
            /// <summary>
            /// WHen the constructor takes a single promo ad as a parameter, shows just the ad and not any functionality
            /// </summary>
            AdOnly
        }

        /// <summary>
        /// Constructor for configuring a promo view for a single promo.  Use for Ballyhoo and other one-off promotions.
        /// </summary>
        /// <param name="promo"></param>
        /// <param name="mode"></param>
        public PromosViewModel(PromoAd promo, Mode mode)
        {
            CurrentPromo = promo;
            PromoMode = mode;
            _theaterClient = ServiceHelper.GetService<ITheaterClient>();
            _movieClient = ServiceHelper.GetService<IMovieClient>();
        }
        
        /// <summary>
        /// Constructor for configuring a promo view.
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="theaterId"></param>
        /// <param name="movieId"></param>
        public PromosViewModel(Mode mode, int theaterId = -1, int movieId = -1)
        {
            // The ids default to -1 when not given, and Movie mode passes TheaterId through even
            // when it is -1.
            PromoMode = mode;
            TheaterId = theaterId;
            MovieId = movieId;
            _theaterClient = ServiceHelper.GetService<ITheaterClient>();
            _movieClient = ServiceHelper.GetService<IMovieClient>();
        }

        [RelayCommand]
        private async Task LaunchPromo(PromoAd promoAd)
        {
            await Navigate(promoAd.TargetUrl);
        }



        /// <summary>
        /// A null Promos compares as false, so content stays hidden until a load yields at least
        /// one promo.
        /// </summary>
        public bool ShowContent => !ShowTryAgain && Promos?.Count > 0;
        public Mode PromoMode { get; }
        public int TheaterId { get; }
        public int MovieId { get; }

        public async Task LoadData()
        {
            // -1 stands for no signed-in customer, matching the -1 default used for the ids.
            int customerId = Account.Instance?.Customer?.Id ?? -1;

            switch (PromoMode)
            {
                case Mode.Theater:
                    // The request task is handed over unawaited so that its failure is caught by
                    // the try block in LoadPromos.
                    var theaterPromos = _theaterClient.TheaterPromosAsync(TheaterId, customerId);
                    await LoadPromos(theaterPromos);
                    break;
                case Mode.Movie:
                    var moviePromos = _movieClient.MoviePromosAsync(MovieId, TheaterId, customerId);
                    await LoadPromos(moviePromos);
                    break;
                default:
                    break;
            }
        }

        private async Task LoadPromos(Task<BaseResponse<List<PromoAd>>> getPromos)
        {
            // Cleared first so a retry after a failure hides the try-again state while loading.
            ShowTryAgain = false;

            IsBusy = true;

            try
            {
                var promos = await getPromos;

                // A null response or null Data gives an empty collection rather than null, so the
                // load still counts as initialized.
                if (promos?.Data != null)
                {
                    Promos = new ObservableCollection<PromoAd>(promos.Data);
                }
                else
                {
                    Promos = new ObservableCollection<PromoAd>();
                }

                // Runs after each assignment because every load replaces the collection instance.
                MakeThreadSafe(Promos);

                // Only set on success; a failed load leaves IsInitialized as it was.
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                ShowTryAgain = true;
            }
            finally
            {
                IsBusy = false;
                // ShowContent is computed, so it needs its own change notification, raised on both
                // success and failure.
                RaisePropertyChanged(nameof(ShowContent));
            }
        }
    }
}
