// Stand-in for Mopups (not served by NuGet here): the members this app calls, written from its callers.
// A popup is a page pushed modally over the first window's page; the popup stack is the PopupPages
// on that modal stack.
using Mopups.Animations;
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Pages
{
    /// <summary>A page shown over the current page by <see cref="Services.MopupService"/>.</summary>
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; }

        public MoveAnimation Animation { get; set; }

        /// <summary>Called once the popup has been shown.</summary>
        protected internal virtual void OnAppearingAnimationEnd()
        {
        }
    }
}

namespace Mopups.Animations
{
    public enum MoveAnimationOptions
    {
        Bottom,
    }

    /// <summary>Where the popup slides in from and out to.</summary>
    public class MoveAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Mopups.Interfaces
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Mopups.Services
{
    public static class MopupService
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();
    }

    sealed class PopupNavigation : IPopupNavigation
    {
        static INavigation FindNavigation() => Application.Current?.Windows.FirstOrDefault()?.Page?.Navigation;

        static INavigation Navigation => FindNavigation() ?? throw new InvalidOperationException("There is no window to show a popup in.");

        public IReadOnlyList<PopupPage> PopupStack => FindNavigation()?.ModalStack.OfType<PopupPage>().ToList() ?? new List<PopupPage>();

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            await Navigation.PushModalAsync(page, animate);
            page.OnAppearingAnimationEnd();
        }

        public Task PopAsync(bool animate = true) =>
            RemovePageAsync(PopupStack.LastOrDefault() ?? throw new InvalidOperationException("No popup is open."), animate);

        public async Task PopAllAsync(bool animate = true)
        {
            while (PopupStack.Count > 0)
            {
                await PopAsync(animate);
            }
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            var navigation = Navigation;
            if (navigation.ModalStack.LastOrDefault() != page)
            {
                throw new InvalidOperationException("Only the top popup can be removed.");
            }
            await navigation.PopModalAsync(animate);
        }
    }
}
