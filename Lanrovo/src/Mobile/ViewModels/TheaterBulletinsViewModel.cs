using System.Collections.ObjectModel;
using System.Windows.Input;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// A theatre's bulletins; the theatre home shows the first one that may be shown.
/// </summary>
public partial class TheaterBulletinsViewModel : TalvabexViewModel
{
    private readonly int _theaterId;
    private readonly ITheaterClient _theaterClient;

    public ObservableCollection<Bulletin> TheaterBulletins { get; private set; } = new();

    public TheaterBulletinsViewModel(int theaterId, ICommand tryAgainCommand)
    {
        _theaterId = theaterId;
        _theaterClient = ServiceHelper.GetService<ITheaterClient>();
        TryAgainCommand = tryAgainCommand;
    }

    /// <summary>
    /// A failed load leaves the list empty, so the theatre home shows no bulletin.
    /// </summary>
    public async Task LoadData()
    {
        IsBusy = true;
        try
        {
            var response = await _theaterClient.GetTheaterBulletinsAsync(_theaterId);
            TheaterBulletins = new ObservableCollection<Bulletin>((response.Data ?? new()).Where(b => b != null));
            IsInitialized = true;
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            TheaterBulletins = new ObservableCollection<Bulletin>();
        }
        finally
        {
            IsBusy = false;
            RaisePropertyChanged(nameof(TheaterBulletins));
        }
    }
}
