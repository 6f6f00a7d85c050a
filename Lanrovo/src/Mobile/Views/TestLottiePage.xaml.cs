/*
 * Code-behind for a test page that writes a console line, including the animation's source, when
 * its Lottie view loads, fails or completes an animation. When the page disappears, it detaches
 * the loaded and failed handlers.
 */
using SkiaSharp.Extended.UI.Controls;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class TestLottiePage : TalvabexContentPage<TestLottieViewModel>
{
    public TestLottiePage()
    {
        InitializeComponent();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // After this, load and failure events no longer reach this page's handlers.
        LottieView.AnimationLoaded -= LottieView_AnimationLoaded;
        LottieView.AnimationFailed -= LottieView_AnimationFailed;
    }

    void LottieView_AnimationFailed(object sender, EventArgs e)
    {
        // The source is included so the log shows which animation failed.
        Console.WriteLine($"Failed to Load Animation - {LottieView.Source}");
    }

    void LottieView_AnimationLoaded(object sender, EventArgs e)
    {
        Console.WriteLine($"Loaded Animation - {LottieView.Source}");
    }

    void LottieView_AnimationCompleted(object sender, EventArgs e)
    {
        Console.WriteLine($"Completed Animation - {LottieView.Source}");
    }
}
