/*
 * Builds MAUI pages and content views from view model types, with or without a parameter. It also
 * wraps a page in a navigation page and cleans up views. Page creation can flag modal use and can
 * skip initialization.
 */
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.Views;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Services
{
    public interface ITalvabexViewCreator
    {
        Page CreatePage<TViewModel>(bool inModalNavigation = false, bool initialize = true)
            where TViewModel : class, ITalvabexViewModel;

        /// <summary>
        /// The parameter overloads require TViewModel to implement ITalvabexViewModel of
        /// TParameter, so type mismatches fail at compile time.
        /// </summary>
        Page CreatePage<TViewModel, TParameter>(TParameter parameter, bool inModalNavigation = false, bool initialize = true)
            where TViewModel : class, ITalvabexViewModel<TParameter>;

        ContentView CreateContentView<TViewModel>()
            where TViewModel : class, ITalvabexViewModel;

        ContentView CreateContentView<TViewModel, TParameter>(TParameter parameter)
            where TViewModel : class, ITalvabexViewModel<TParameter>;

        NavigationPage CreateNavigationPage(Page page);

        void CleanupView(ITalvabexView view);
    }
}
