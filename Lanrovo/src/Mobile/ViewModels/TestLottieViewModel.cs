/*
 * Lets a test view switch which Lottie animation file it shows. Each command assigns a new file
 * source to LottieSrc, and the generated property raises a change notification so bound views pick
 * up the new source.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SkiaSharp.Extended.UI.Controls;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestLottieViewModel : TalvabexViewModel
{
    /// <summary>
    /// The toolkit generates the public LottieSrc property from this field. Assign through that
    /// property, not the field, or no change notification is raised.
    /// </summary>
    [ObservableProperty]
    SKLottieImageSource _lottieSrc;

    public TestLottieViewModel()
    {
        // Starts on the same banner as the BlackLanrovoBanner command so the view is never empty.
        LottieSrc = new SKFileLottieImageSource { File = "Banners/black_lanrovo.json" };
    }

    [RelayCommand]
    void BlackLanrovoBanner() => LottieSrc = new SKFileLottieImageSource { File = "Banners/black_lanrovo.json" };

    [RelayCommand]
    void MovieClubBlackBanner() => LottieSrc = new SKFileLottieImageSource { File = "Banners/mc_black.json" };

    [RelayCommand]
    void MovieClubPlatinumBanner() => LottieSrc = new SKFileLottieImageSource { File = "Banners/mc_platinum.json" };

    [RelayCommand]
    void MovieFanBanner() => LottieSrc = new SKFileLottieImageSource { File = "Banners/movie_fan.json" };

    [RelayCommand]
    void RedLanrovoBanner() => LottieSrc = new SKFileLottieImageSource { File = "Banners/red_lanrovo.json" };

}
