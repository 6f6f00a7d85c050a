/*
 * Sizes the gift card image once per app run from the screen width minus a fixed margin at a 16:9
 * ratio, binds the view model, and passes its signed-out user view model to the sign-in view
 * whenever that property changes.
 */
using Lanrovo.Mobile.ViewModels;
using static Lanrovo.Mobile.Extensions.CachedImageExtensions;

namespace Lanrovo.Mobile.Views;

public partial class YourGiftCardsPage : TalvabexContentPage<YourGiftCardsViewModel>
{
    /// <summary>
    /// Static, so the width is computed once and reused by every later page instance.
    /// </summary>
    private static double? imageRequestedWidth = null;
    private static bool imagePeekSet = false;
    private const double peekValue = 50;
    private const double aspectRatio = 16.0 / 9.0;

    public YourGiftCardsPage(YourGiftCardsViewModel vm)
    {
        InitializeComponent();
        if (!imagePeekSet)
        {
            // For example, a 400-wide screen gives a width of 350.
            imageRequestedWidth = App.Current.ScreenWidth - peekValue;
            imagePeekSet = true;
        }
        if (imageRequestedWidth.HasValue)
        {
            BuyGiftCardImage.ResizeKeepingAspectRatio(imageRequestedWidth.Value, aspectRatio);
        }
        BindingContext = vm;
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();

        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ViewModel.SignedOutUserViewModel))
        {
            SignInView.ViewModel = ViewModel.SignedOutUserViewModel;
        }
    }
}
