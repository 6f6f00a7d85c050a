using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using SkiaSharp.Extended.UI.Controls;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// One gift card: its name, balance and number as a QR code to scan at the theatre, and the way
/// to rename it.
/// </summary>
public partial class GiftCardDetailViewModel : TalvabexViewModel<GiftCardDetailViewModel.Parameters>, ICloseOnSignOut
{
    public class Parameters
    {
        public GiftCard GiftCard { get; set; }
    }

    [ObservableProperty, NotifyPropertyChangedFor(nameof(GiftCardNumber), nameof(GiftCardMaskedNumber))]
    GiftCard giftCard;

    public string GiftCardNumber => GiftCard?.Number;

    /// <summary>
    /// Only the last four digits show, e.g. "•••• 4321".
    /// </summary>
    public string GiftCardMaskedNumber => GiftCardNumber?.Length > 4 ? "•••• " + GiftCardNumber[^4..] : GiftCardNumber;

    public SKLottieImageSource LottieImage => new SKFileLottieImageSource { File = "Banners/red_lanrovo.json" };

    public GiftCardDetailViewModel()
    {
        Title = "Gift Card";
        // A rename changes the shared card object, so the screen only has to redraw.
        WeakReferenceMessenger.Default.Register<GiftCardUpdateMessage>(this, (r, m) =>
        {
            if (m.Value?.Number == GiftCardNumber)
            {
                Title = m.Value.Name;
                RaiseAllPropertiesChanged();
            }
        });
    }

    public override void Prepare(Parameters parameter)
    {
        GiftCard = parameter?.GiftCard;
        if (!string.IsNullOrWhiteSpace(GiftCard?.Name))
        {
            Title = GiftCard.Name;
        }
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.GiftCardDetail);
    }

    [RelayCommand]
    Task EditGiftCard() => Navigate<RenameGiftCardViewModel, RenameGiftCardViewModel.Parameters>(
        new RenameGiftCardViewModel.Parameters { GiftCard = GiftCard });

    /// <summary>
    /// From the barcode screen, opens this card's own screen.
    /// </summary>
    [RelayCommand]
    Task ShowDetail() => Navigate<GiftCardDetailViewModel, Parameters>(new Parameters { GiftCard = GiftCard });

    public override void Stop()
    {
        base.Stop();
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }
}
