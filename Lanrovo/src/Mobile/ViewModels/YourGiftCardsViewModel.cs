/*
 * Shows the signed-in customer's gift cards, a sign-in prompt when signed out, and in Gifting mode
 * promotional content for buying cards. Prepare sets the mode and page title from the navigation
 * parameters; Initialize registers for add and update messages and calls LoadData, which reads
 * that mode, fetches the buy content only in Gifting mode and the card list only when logged in,
 * then decides whether the add-card panel opens. Sign-in, the update message and the add message
 * keep the list and the computed Show flags current. Stop removes the login subscription and
 * messenger registrations.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels;

public partial class YourGiftCardsViewModel : TalvabexViewModel<YourGiftCardsViewModel.Parameters>
{
    #region --ObservableProperties--
    [ObservableProperty]
    private ObservableCollection<GiftCard> _giftCards;
    [ObservableProperty]
    private GiftCardMode _giftCardMode;
    [ObservableProperty]
    private SignedOutUserViewModel _signedOutUserViewModel;
    /// <summary>
    /// Changing the content also raises ShowBuyGiftCardContent, which depends on it.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ShowBuyGiftCardContent))]
    private GiftCardContent _buyGiftCardContent;
    /// <summary>
    /// Stays false until a fetch succeeds, so ShowEmptyList is false before the first load and
    /// after a failed one.
    /// </summary>
    private bool _yourGiftCardsLoaded = false;
    [ObservableProperty]
    private bool _showAddGiftCardPanel = false;
    #endregion

    public bool ShowGiftCardsList => Account.Instance.IsLoggedIn && GiftCards.Count > 0;
    public bool ShowEmptyList => Account.Instance.IsLoggedIn && GiftCards.Count == 0 && _yourGiftCardsLoaded;
    public bool ShowSigninView => !Account.Instance.IsLoggedIn;

    /// <summary>
    /// The title shows for signed-out users or a non-empty list, but not for a loaded empty list.
    /// </summary>
    public bool ShowYourGiftCardsTitle => ShowSigninView || ShowGiftCardsList;
    public bool ShowBuyGiftCardContent => GiftCardMode == GiftCardMode.Gifting && BuyGiftCardContent != null && BuyGiftCardContent.Content != null;

    public string SignInMessage => "Sign in or register to add gift cards. Use your gift cards in online purchases, as well as at the theatre box office and concession stand.";
    public string Directions => "Add your Lanrovo Gift Card to your account, for use in online ticket purchases, as well as at the theatre box office and concession stand.";
    public RegisterGiftCardViewModel RegisterGiftCardVM { get; private set; }

    private readonly IMobileClient _mobileClient;
    private readonly ICustomerClient _customerClient;

    public YourGiftCardsViewModel(IMobileClient mobileClient, ICustomerClient customerClient)
    {
        _mobileClient = mobileClient;
        _customerClient = customerClient;

        RegisterGiftCardVM = new RegisterGiftCardViewModel();
        // Subscribed here and removed in Stop.
        Account.Instance.LoginStateChanged += OnLoginStateChanged;
        GiftCards = new ObservableCollection<GiftCard>();
        MakeThreadSafe(GiftCards);
    }

    /// <summary>
    /// Raises the sign-in flags on any login change; only on sign-in does it record a click event
    /// and reload the cards.
    /// </summary>
    private async void OnLoginStateChanged(object sender, LoginStateChangedArgs e)
    {
        RaisePropertyChanged(nameof(ShowSigninView));
        RaisePropertyChanged(nameof(ShowBuyGiftCardContent));

        if (Account.Instance.IsLoggedIn)
        {
            var properties = new Dictionary<string, string>();
            properties.Add("Action", "Sign In|Gift Card Sign In");
            Analytics.MeasureEvent(AnalyticsActions.ClickedEvent, properties, false);
            await LoadData();
        }
    }

    public override async Task Initialize()
    {
        await base.Initialize();

        // Both handlers stay registered until Stop calls UnregisterAll.
        WeakReferenceMessenger.Default.Register<GiftCardAddMessage>(this, OnGiftCardAdd);
        WeakReferenceMessenger.Default.Register<GiftCardUpdateMessage>(this, OnGiftCardChanged);

        SignedOutUserViewModel = new SignedOutUserViewModel();
            
        await LoadData();

        Analytics.MeasureScreen(AnalyticsScreenNames.YourGiftCards);
    }

    public override void Prepare(Parameters parameter)
    {
        // The mode falls back to NoGifting only when no parameters object is passed.
        GiftCardMode = parameter?.Mode ?? GiftCardMode.NoGifting;
        if (GiftCardMode == GiftCardMode.Gifting)
        {
            Title = "Gifts";
            InAppMessagePageName = "GiftCards";
        }
        else
        {
            Title = "Your Gift Cards";
            InAppMessagePageName = "YourGiftCards";
        }
    }

    /// <summary>
    /// Bypasses the cache so the updated list comes from the server, not the earlier response.
    /// </summary>
    private async void OnGiftCardChanged(object r, GiftCardUpdateMessage message)
    {
        await LoadYourGiftCards(useCache:false);
        RaisePropertyChanged(nameof(GiftCards));
    }

    public async Task LoadData()
    {
        // The panel is hidden first so it stays closed while loading.
        ShowAddGiftCardPanel = false;

        if (GiftCardMode == GiftCardMode.Gifting)
        { 
            await LoadBuyGiftCardContent();
        }
        if (Account.Instance.IsLoggedIn)
        {
            await LoadYourGiftCards();
        }

        // The panel opens automatically only for a logged-in user whose list has loaded empty; for
        // example zero cards after a successful fetch gives true, two cards gives false.
        if (ShowEmptyList && !ShowSigninView)
        {
            ShowAddGiftCardPanel = true;
        }
        else 
        {
            ShowAddGiftCardPanel = false;
        }
        // Raises every property, covering the computed flags after both loads.
        RaiseAllPropertiesChanged();
    }

    private async Task LoadBuyGiftCardContent()
    {
        try
        {
            var response = await _mobileClient.GetGiftCardPageContentAsync();
            // A null response keeps the previous content; only an exception falls back to the
            // built-in default.
            if (response != null)
            {
                BuyGiftCardContent = response.Data;
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            SetupDefaultBuyGiftCardContent();
        }
    }

    private void SetupDefaultBuyGiftCardContent()
    {
        BuyGiftCardContent = new GiftCardContent();
        BuyGiftCardContent.Title = "Give The Gift of Movies";
        BuyGiftCardContent.Content = "Say thank you for being an amazing employee, show a client your appreciation, or Happy Birthday to a friend or family member. Buy Lanrovo Gift Cards in bulk so you always have a gift on hand. A Lanrovo Gift Card may also be used to purchase food, drinks, or merchandise in addition to movie tickets. Available in plastic or eGfit Card options. Redeem in theatre or online. No fees, no expiration.";
        // The default uses a named app resource as its image.
        BuyGiftCardContent.ImageUrl = App.Current.NamedResources.rewardStillPlaceholder;
    }

    private void OnGiftCardAdd(object r, GiftCardAddMessage message)
    {
        // The card is added locally without refetching; the form is cleared, the panel closed, and
        // the count-based flags raised since the list changed.
        GiftCards.Add(message.RegisteredGiftCard);
        RegisterGiftCardVM.ClearFields();
        ShowAddGiftCardPanel = false;
        NotifyGiftCardCountChanged();
    }

    public override void Stop()
    {
        base.Stop();
        
        Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        WeakReferenceMessenger.Default.UnregisterAll(this);

        // The registration view model is stopped together with this page.
        RegisterGiftCardVM?.Stop();
    }

    private async Task LoadYourGiftCards(bool useCache = true)
    {
        try
        {
            // The caching choice is set on the client before the call and is still set after it
            // returns.
            _customerClient.UseCaching = useCache;
            var resp = await _customerClient.GiftCardsAsync(Account.Instance.Customer.Id);
            GiftCards = null;
            // A new collection replaces the old one, so the resulting instance is passed to
            // MakeThreadSafe again below.
            GiftCards = new ObservableCollection<GiftCard>(resp.Data);
            MakeThreadSafe(GiftCards);
            // Set only after the fetch and copy succeed; on an exception the list and this flag
            // keep their earlier values.
            _yourGiftCardsLoaded = true;
            NotifyGiftCardCountChanged();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    [RelayCommand]
    private void ToggleAddGiftCard()
    {
        // Toggling only works while the list is visible; with an empty list the panel is driven by
        // LoadData.
        if (ShowGiftCardsList) 
        {
            RegisterGiftCardVM.ClearFields();
            ShowAddGiftCardPanel = !ShowAddGiftCardPanel;
        }
    }

    [RelayCommand]
    private async void CloseOrToggleAddGiftCard()
    {
        // With cards shown it toggles the add panel; otherwise it closes the page.
        if (ShowGiftCardsList)
        {
            ToggleAddGiftCard();
        }
        else
        {
            await Close();
        }
    }

    [RelayCommand]
    private async Task RegisterGiftCard()
    {
        await Navigate<RegisterGiftCardViewModel>(true);
    }

    [RelayCommand]
    private async Task BuyGiftCard()
    {
        try
        {
            // An empty or missing purchase URL leaves the command doing nothing.
            if (!string.IsNullOrEmpty(GiftCardsPurchaseURL))
                await Browser.Default.OpenAsync(GiftCardsPurchaseURL, BrowserLaunchMode.External);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    [RelayCommand]
    private async Task CheckGiftCardBalance()
    {
        try
        {
            // When not online an alert is shown and no tracking or browser launch happens.
            if (MobileApp.Instance.Mode == MobileAppMode.Online)
            {
                TrackNavigationClick(AnalyticsScreenNames.More, AnalyticsScreenNames.GuestServices, AnalyticsScreenNames.GiftCardBalance);

                var giftCardBalanceURL = MobileApp.Instance.Settings.GiftCardBalanceURL;
                if (!string.IsNullOrEmpty(giftCardBalanceURL))
                {
                    await Browser.Default.OpenAsync(giftCardBalanceURL, BrowserLaunchMode.External);
                }
                else
                {
                    ShowAlert("Error", "Unable to open Gift Card Balance process. Navigation is undefined.", "OK");
                }
            }
            else
            {
                ShowAlert("Offline", "You must be online to access Gift Card Balance.", "OK");
            }
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    private string GiftCardsPurchaseURL => MobileApp.Instance.Settings.GiftCardsPurchaseURL;

    /// <summary>
    /// Meant for internal use only.  Helps by pushing notificaions for things that commonly
    /// run into not updating.
    /// </summary>
    private void NotifyGiftCardCountChanged()
    {
        // Both flags depend on the list count, so they are raised whenever cards are loaded or
        // added.
        RaisePropertyChanged(nameof(ShowGiftCardsList));
        RaisePropertyChanged(nameof(ShowEmptyList));
    }
    
    /// <summary>
    /// Navigation properties for the gift cards page
    /// </summary>
    public class Parameters
    {   
        /// <summary>
        /// Read by Prepare to pick gifting or non-gifting mode and the matching title.
        /// </summary>
        public GiftCardMode Mode { get; set; }
    }
}
