using CommunityToolkit.Mvvm.Input;
using Lanrovo.Framework.Enums.Customer;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using SkiaSharp.Extended.UI.Controls;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The member card shown for scanning at the theater: the member's QR code (their loyalty id),
/// program, membership state and the messages the account status carries for this panel.
/// </summary>
public partial class LoyaltyQRCodeViewModel : TalvabexViewModel
{
    static CustomerAccountStatus Status => Account.Instance?.CustomerAcctStatus;

    public string LoyaltyID => Account.Instance?.LoyaltyID;
    public string CustomerID => Account.Instance?.CustomerID;
    public string CustomerFullName => $"{Account.Instance?.Customer?.FirstName} {Account.Instance?.Customer?.LastName}".Trim();
    public string DashProgramDisplayName => Status?.HasSubscriptionMembership == true ? CustomerProgramDisplayName : "Movie Rewards Member";
    public bool IsMovieFan => Status == null || Status.Program == Program.MovieFan;

    public bool PausedOrHoldMembershipStatusVisible => Status != null && (Status.IsPaused || Status.IsOnHold);
    public string PausedOrHoldMembershipStatusDisplay => Status?.IsPaused == true ? "Paused" : Status?.IsOnHold == true ? "On Hold" : string.Empty;
    public string MembershipLimitationsText => Status?.PauseLimitations;

    /// <summary>
    /// Members of a club program in good standing get their program's banner.
    /// </summary>
    public bool MemberShipBannerVisibility => Status?.HasSubscriptionMembership == true && !PausedOrHoldMembershipStatusVisible;
    public SKLottieImageSource MembershipLottieBanner => new SKFileLottieImageSource
    {
        File = IsMCPTier ? "Banners/mc_platinum.json" : IsMovieFan ? "Banners/movie_fan.json" : "Banners/mc_black.json"
    };

    public string BottomHeaderText => Status?.QrCodePanelBottomMessage?.Title;
    public bool ShowBottomHeaderText => !string.IsNullOrWhiteSpace(BottomHeaderText);
    public string BottomText => Status?.QrCodePanelBottomMessage?.Description ?? "Scan at the box office or concession stand to earn points.";

    [RelayCommand]
    async Task AddToWallet()
    {
        var wallet = ServiceHelper.GetService<IAppleWallet>();
        if (wallet != null)
        {
            await wallet.AddToPassbook(CustomerID, this);
        }
    }
}
