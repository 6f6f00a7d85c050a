using System.Collections.ObjectModel;
using System.Windows.Input;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Favorites tab of the theatres screen: every favorite theatre of the account, kept in step with
/// favorite toggles and sign-in changes from Initialize until Stop.
/// </summary>
public partial class FavoriteTheatersViewModel : TalvabexViewModel
{
    private ObservableCollection<TheaterItemViewModel> _favoriteTheaters = new();

    public ObservableCollection<TheaterItemViewModel> FavoriteTheaters
    {
        get => _favoriteTheaters;
        private set
        {
            SetProperty(ref _favoriteTheaters, value);
            RaisePropertyChanged(nameof(HasFavorites));
        }
    }

    public bool HasFavorites => FavoriteTheaters?.Count > 0;

    /// <summary>
    /// Switches the screen to the Nearby tab.
    /// </summary>
    public ICommand FindTheatersCommand { get; }

    public FavoriteTheatersViewModel(ICommand findTheatersCommand)
    {
        Title = "Favorites";
        FindTheatersCommand = findTheatersCommand;
    }

    /// <summary>
    /// Subscribes here rather than once in the constructor: the theatres screen is a singleton
    /// that is stopped when its page is cleaned up and initialized again when it is shown anew.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        Account.Instance.FavoriteTheaterToggled -= OnFavoriteTheaterToggled;
        Account.Instance.FavoriteTheaterToggled += OnFavoriteTheaterToggled;
        Account.Instance.LoginStateChanged -= OnLoginStateChanged;
        Account.Instance.LoginStateChanged += OnLoginStateChanged;
        LoadData();
        IsInitialized = true;
    }

    public override void Stop()
    {
        base.Stop();
        Account.Instance.FavoriteTheaterToggled -= OnFavoriteTheaterToggled;
        Account.Instance.LoginStateChanged -= OnLoginStateChanged;
    }

    private void LoadData()
    {
        var items = (Account.Instance.Favorites ?? new())
            .Select(t => new TheaterItemViewModel(t, true, TheaterItemNavigationMode.New) { InModalNavigation = InModalNavigation });
        FavoriteTheaters = new ObservableCollection<TheaterItemViewModel>(items);
        MakeThreadSafe(FavoriteTheaters);
    }

    private void OnFavoriteTheaterToggled(object sender, FavoriteTheaterToggledArgs e) => MainThread.BeginInvokeOnMainThread(LoadData);

    private void OnLoginStateChanged(object sender, LoginStateChangedArgs e) => MainThread.BeginInvokeOnMainThread(LoadData);
}
