/*
 * Drives navigation by view model type rather than by page type. It covers setting the main page,
 * pushing pages with or without a parameter, navigating from a unified URL, showing and dismissing
 * modals, clearing stacks, closing view models, finding live ones, and choosing the active tab. It
 * also reports the active page and whether it is at the root and whether main and modal navigation
 * exist.
 */
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.Services
{
    public interface ITalvabexNavigationService
    {
        // Mainnavigation (last in wins)
        Task SetMainPage<TViewModel>(bool wrappedInNav = false)
            where TViewModel : class, ITalvabexViewModel;

        /// <summary>
        /// Each parameter overload requires TViewModel to implement ITalvabexViewModel of
        /// TParameter, so a parameter of the wrong type fails at compile time.
        /// </summary>
        Task SetMainPage<TViewModel, TParameter>(TParameter parameter, bool wrappedInNav = false)
            where TViewModel : class, ITalvabexViewModel<TParameter>;

        Task Navigate<TViewModel>(bool animated = true)
            where TViewModel : class, ITalvabexViewModel;

        /// <summary>
        /// The parameter is handed to the view model as ITalvabexViewModel of TParameter.
        /// </summary>
        Task Navigate<TViewModel, TParameter>(TParameter parameter, bool animated = true)
            where TViewModel : class, ITalvabexViewModel<TParameter>;

        Task Navigate(string unifiedUrl);

        /// <summary>
        /// allowClose defaults to true for both modal overloads.
        /// </summary>
        Task NavigateModal<TViewModel> (bool allowClose = true)
            where TViewModel : class, ITalvabexViewModel;

        Task NavigateModal<TViewModel, TParameter>(TParameter parameter, bool allowClose = true)
            where TViewModel : class, ITalvabexViewModel<TParameter>;

        Task DismissModal();

        Task ClearToRoot();

        /// <summary>
        /// Both flags default to false, so ClearStack() with no arguments keeps the root and the
        /// top page.
        /// </summary>
        Task ClearStack(bool includeRoot = false, bool includeTop = false);

        /// <summary>
        /// Acts on the given navigation stack instead of the default one.
        /// </summary>
        Task ClearStack(INavigation navigation, bool includeRoot = false, bool includeTop = false);

        Microsoft.Maui.Controls.Page ActivePage { get; }

        Task<bool> Close(ITalvabexViewModel viewModel);

        Task<bool> CloseForcefully(ITalvabexViewModel viewModel);

        TViewModel FindViewModel<TViewModel>()
            where TViewModel : class, ITalvabexViewModel;

        /// <summary>
        /// Searches the given navigation stack instead of the default one.
        /// </summary>
        TViewModel FindViewModel<TViewModel>(INavigation navigation)
            where TViewModel : class, ITalvabexViewModel;

        /// <summary>
        /// The tag is optional and defaults to null.
        /// </summary>
        void SetActiveTab(MainPageTab tab, string tag = null);

        bool IsRoot { get; }

        bool ModalNavigationExists { get; }

        bool MainNavigationExists { get; }
    }
}
