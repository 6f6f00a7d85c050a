/*
 * Loads home-screen promotional ads from the mobile API client and exposes them as PromosViewModel
 * items. ShowPromos, IsBusy and ShowTryAgain tell the view which state to show.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class HomePromoAdViewModel : TalvabexViewModel
    {
        private readonly IMobileClient _mobileClient;
        private bool _showPromos;
        [ObservableProperty]
        private ObservableRangeCollection<PromosViewModel> _promos = new ObservableRangeCollection<PromosViewModel>();

        public HomePromoAdViewModel()
        {
            // Starts busy so the view shows loading before the first fetch completes.
            IsBusy = true;
            _mobileClient = ServiceHelper.GetService<IMobileClient>();
        }
        public bool ShowPromos
        {
            get => _showPromos;
            private set => SetProperty(ref _showPromos, value);
        }
        public async Task GetMobileHomePromosAsync()
        {
            try
            {
                IsBusy = true;
                // Shown optimistically during the fetch, then turned off when the result is empty
                // or the call fails.
                ShowPromos = true;
                var promos = await _mobileClient.GetMobileHomePromosAsync();
                if (promos.Data.Count > 0)
                {
                    var promosViewModels = promos.Data.Select(promoAd =>
                        new PromosViewModel(promoAd, PromosViewModel.Mode.AdOnly))
                        .ToList();
                    // The collection is replaced on the main thread. An empty result leaves the
                    // previous Promos in place and only hides them.
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        ReinitializePromos(promosViewModels);
                    });
                }
                else
                {
                    ShowPromos = false;
                }
                
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
                // On failure the list is emptied and the retry prompt is shown.
                ReinitializePromos();
                ShowTryAgain = true;
                ShowPromos = false;
                
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Replaces the collection rather than clearing it, so the generated Promos setter notifies
        /// bindings. A null or empty list yields an empty collection, and any exception is logged
        /// and not rethrown.
        /// </summary>
        private void ReinitializePromos(List<PromosViewModel> promosViewModels = null)
        {
            try
            { 
                Promos = new ObservableRangeCollection<PromosViewModel>();
                if (promosViewModels != null && promosViewModels.Count > 0)
                {
                    Promos.AddRange(promosViewModels);
                }

                MakeThreadSafe(Promos);
            } 
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }
    }
}
