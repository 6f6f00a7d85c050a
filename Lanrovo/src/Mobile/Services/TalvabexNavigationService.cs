/*
 * Drives page navigation by tracking one modal navigation stack next to the main page's stack, and
 * sends pushes, pops, closes and lookups to whichever of the two is active. The view creator
 * builds each page from a view-model type, with or without a parameter. It is also called to
 * release the bindings of pages that leave the screen. NavigateModal wraps a page in a navigation
 * page, pushes it modally and stores its Navigation in _modalNavigation. Later Navigate calls push
 * into that stack until DismissModal, or closing the last modal page, resets the field to null.
 * Closing a view model means searching the stacks for the page whose view model equals it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Views;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Lanrovo.Mobile.Services
{
    public class TalvabexNavigationService : ITalvabexNavigationService
    {
        /// <summary>
        /// Receives the debug traces written by TraceDebug, each tagged with this class's name.
        /// </summary>
        private ITalvabexTracer _tracer;
        /// <summary>
        /// Navigation of the navigation page pushed by NavigateModal; null when no modal has been
        /// opened, and set back to null by DismissModal or when the only modal page is closed.
        /// </summary>
        private INavigation _modalNavigation;
        /// <summary>
        /// Whether the modal's bottom page should carry a Close item; set on each NavigateModal
        /// call and read by CheckModalCloseButton whenever the modal stack may be down to one page.
        /// </summary>
        private bool _modalAllowClose = true;
        private ITalvabexViewCreator _viewCreator;

        /// <summary>
        /// Resolves to the modal stack while one is open, otherwise to the main page's navigation,
        /// so Navigate, ClearStack and DismissModal act on the topmost context.
        /// </summary>
        protected INavigation Navigation
        {
            get
            {
                if (ModalNavigationExists)
                {
                    return _modalNavigation;
                }

                return Application.Current.MainPage.Navigation;
            }
        }

        public bool ModalNavigationExists
        {
            // A non-null field is not enough: its modal stack must still hold a page, so a
            // reference whose modal stack is empty counts as no modal.
            get { return _modalNavigation != null && _modalNavigation.ModalStack.Count > 0; }
        }

        public Page ActivePage
        {
            // Top page of the current stack, or null when the stack is empty.
            get { return Navigation?.NavigationStack?.LastOrDefault(); }
        }

        public bool IsRoot
        {
            get
            {
                if (Navigation == null)
                {
                    return false;
                }

                return Navigation.IsRoot(ActivePage);
            }
        }

        /// <summary>
        /// True only when the app's main page is a NavigationPage whose root page's type is exactly
        /// MainPage; a subclass of MainPage, or a MainPage that is not wrapped, gives false.
        /// </summary>
        public bool MainNavigationExists
        {
            get
            {
                if (App.Current?.MainPage is NavigationPage navigationPage)
                {
                    return (navigationPage?.RootPage?.GetType() == typeof(MainPage));
                }

                return false;
            }
        }

        public MainPage MainPage
        {
            get
            {
                // Looks at the bottom of the main page's stack, so the result is the same however
                // many pages have been pushed above it; null when that page is not a MainPage.
                if (Application.Current.MainPage.Navigation != null)
                {
                    if (Application.Current.MainPage.Navigation.NavigationStack.FirstOrDefault() is MainPage mainPage)
                    {
                        return mainPage;
                    }
                }
                return null;
            }
        }

        public TalvabexNavigationService(ITalvabexTracer tracer, ITalvabexViewCreator viewCreator)
        {
            _tracer = tracer;
            _viewCreator = viewCreator;
        }

        /// <summary>
        /// Replaces the app's root page: it closes any open modal, builds the page with the modal
        /// flag false, optionally wraps it in a navigation page, and only then cleans up the old
        /// root, which is no longer displayed when its bindings are released.
        /// </summary>
        public async Task SetMainPage<TViewModel>(bool wrappedInNav = false) where TViewModel : class, ITalvabexViewModel
        {
            if (ModalNavigationExists)
            {
                await DismissModal();
            }

            var oldMainPage = App.Current.MainPage;
            var newMainPage = _viewCreator.CreatePage<TViewModel>(false, true);

            if (wrappedInNav)
            {
                App.Current.MainPage = _viewCreator.CreateNavigationPage(newMainPage);
            }
            else
            {
                App.Current.MainPage = newMainPage;
            }

            if (oldMainPage is not null)
            {
                CleanupPreviousPage(oldMainPage);
            }
        }

        /// <summary>
        /// Same sequence as the overload above, with the parameter passed to the view creator for
        /// the new view model.
        /// </summary>
        public async Task SetMainPage<TViewModel, TParameter>(TParameter parameter, bool wrappedInNav = false)
            where TViewModel : class, ITalvabexViewModel<TParameter>
        {
            if (ModalNavigationExists)
            {
                await DismissModal();
            }

            var oldMainPage = App.Current.MainPage;
            var newMainPage = _viewCreator.CreatePage<TViewModel, TParameter>(parameter, false, true);

            if (wrappedInNav)
            {
                App.Current.MainPage = _viewCreator.CreateNavigationPage(newMainPage);
            }
            else
            {
                App.Current.MainPage = newMainPage;
            }

            if (oldMainPage is not null)
            {
                CleanupPreviousPage(oldMainPage);
            }
        }

        /// <summary>
        /// For a NavigationPage this walks the old page's own navigation stack.
        /// </summary>
        private void CleanupPreviousPage(Page page)
        {
            // Only these two shapes release anything; any other kind of old root is left as it is.
            if (page is ITalvabexView view)
            {
                _viewCreator.CleanupView(view);
            }
            else if (page is NavigationPage navPage)
            {
                foreach (var p in navPage.Navigation.NavigationStack)
                {
                    if (p is ITalvabexView talvabexView)
                    {
                        _viewCreator.CleanupView(talvabexView);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no MainPage sits at the bottom of the main stack; the tag is passed on
        /// unchanged.
        /// </summary>
        public void SetActiveTab(MainPageTab tab, string tag = null)
        {
            if (MainPage != null)
            {
                MainPage.SetActiveTab(tab, tag);
            }
        }

        /// <summary>
        /// Pushes onto whichever stack Navigation resolves to, and tells the view creator whether
        /// that stack is the modal one. Every exception, including the missing-context one thrown
        /// here, is logged and not rethrown, so callers always see a completed task.
        /// </summary>
        public async Task Navigate<TViewModel>(bool animated = true)
            where TViewModel : class, ITalvabexViewModel
        {
            try
            {
                if (Navigation == null)
                {
                    throw new Exception("No navigation context to use.");
                }

                var isModal = Navigation.Equals(_modalNavigation);
                var view = _viewCreator.CreatePage<TViewModel>(isModal, true);

                await Navigation.PushAsync(view, animated);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Parameterised twin of the overload above, with the same modal detection and the same
        /// logging of failures.
        /// </summary>
        public async Task Navigate<TViewModel, TParameter>(TParameter parameter, bool animated = true)
            where TViewModel : class, ITalvabexViewModel<TParameter>
        {
            try
            {
                if (Navigation == null)
                {
                    throw new Exception("No navigation context to use.");
                }

                var isModal = Navigation.Equals(_modalNavigation);
                var view = _viewCreator.CreatePage<TViewModel, TParameter>(parameter, isModal, true);

                await Navigation.PushAsync(view, animated);
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        public async Task Navigate(string unifiedUrl)
        {
            // Passes the URL to the unified-URL facade resolved from the service locator; this
            // method adds no handling of its own and does not catch exceptions.
            await ServiceHelper.GetService<ITalvabexUnifiedUrlNavFacade>().OpenUrl(unifiedUrl);
        }

        /// <summary>
        /// Opens a modal only when none is open. Otherwise it leaves a breadcrumb and pushes the
        /// page into the existing modal, so only one modal stack is ever tracked. _modalAllowClose
        /// is set first, so the new value holds even on that fallback path.
        /// </summary>
        public async Task NavigateModal<TViewModel>(bool allowClose = true)
            where TViewModel : class, ITalvabexViewModel
        {
            try
            {
                _modalAllowClose = allowClose;
                if (ModalNavigationExists)
                {
                    MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level2, "NavigateModal called when modalNavigation exists", null);
                    await Navigate<TViewModel>();
                    return;
                }

                // Clearing the field here makes Navigation resolve to the main page's navigation,
                // which then hosts the modal push below.
                _modalNavigation = null;

                var view = _viewCreator.CreatePage<TViewModel>(true, true);

                if (allowClose)
                {
                    AddModalCloseButton(view);
                }

                var navPage = _viewCreator.CreateNavigationPage(view);

                await Navigation.PushModalAsync(navPage);
                // Stored only after the push completes, so if the push throws, the service stays
                // in the no-modal state.
                _modalNavigation = navPage.Navigation;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Same flow as the overload above; the parameter goes to the view creator and, on the
        /// fallback path, to Navigate.
        /// </summary>
        public async Task NavigateModal<TViewModel, TParameter>(TParameter parameter, bool allowClose = true)
            where TViewModel : class, ITalvabexViewModel<TParameter>
        {
            try
            {
                _modalAllowClose = allowClose;

                if (ModalNavigationExists)
                {
                    MobileApp.Instance.LeaveBreadcrumb(BreadcrumbLevel.Level2, "NavigateModal with TParameter called when modalNavigation exists", null);
                    await Navigate<TViewModel, TParameter>(parameter);
                    return;
                }

                _modalNavigation = null;

                var view = _viewCreator.CreatePage<TViewModel, TParameter>(parameter, true, true);

                if (allowClose)
                {
                    AddModalCloseButton(view);
                }

                var navPage = _viewCreator.CreateNavigationPage(view);
                await Navigation.PushModalAsync(navPage);
                _modalNavigation = navPage.Navigation;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        private void ModalNavPopped(object sender, NavigationEventArgs e)
        {
            CheckModalCloseButton();
        }

        /// <summary>
        /// Puts the Close item back on the modal's bottom page once the stack is down to that
        /// single page, provided the modal was opened with allowClose. Example: the modal holds [A,
        /// B]; closing B leaves one page, so A gets Close, and if A already has it nothing is
        /// added.
        /// </summary>
        public void CheckModalCloseButton()
        {
            if (_modalNavigation != null && _modalNavigation.NavigationStack.Count == 1 && _modalAllowClose)
            {
                var p = _modalNavigation.NavigationStack[0];
                AddModalCloseButton(p);
            }
        }

        public void AddModalCloseButton(Page page)
        {
            // The duplicate check matches by the text "Close", so repeated calls on one page leave
            // a single item; the icon is picked once, from the theme in effect when the item is
            // created.
            if (page.ToolbarItems.FirstOrDefault(x => x.Text == "Close") == null)
            {
                page.ToolbarItems.Add(new ToolbarItem(
                "Close",
                App.Current.RequestedTheme == AppTheme.Light
                    ? App.Current.NamedResources.closeIcon_1
                    : App.Current.NamedResources.closeIcon_2,
                async () =>
                {
                    // The item closes the whole modal through DismissModal, not just the page it
                    // sits on.
                    await DismissModal();
                },
                ToolbarItemOrder.Default));
            }
        }

        /// <summary>
        /// Releases the bindings of every page in the current stack and pops one modal page; if the
        /// pop throws, the exception is logged and _modalNavigation keeps its value.
        /// </summary>
        public async Task DismissModal()
        {
            try
            {
                foreach (var page in Navigation.NavigationStack)
                {
                    // Make sure any views that are being closed cleanup their bindings
                    if (page is ITalvabexView view)
                    {
                        _viewCreator.CleanupView(view);
                    }
                }

                // Pops only when the stack has a modal; the field is reset either way, so later
                // calls fall back to the main navigation.
                if (Navigation.ModalStack?.Any() == true)
                {
                    await Navigation.PopModalAsync();
                }
                _modalNavigation = null;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        public async Task ClearToRoot()
        {
            // Removes every page between the root and the top, then pops the top, leaving only the
            // root.
            await ClearStack(false, true);
        }

        /// <summary>
        /// New Clear Stack that will properly clean up the page/viewmodel bindings
        /// </summary>
        /// <param name="includeRoot"></param>
        /// <returns></returns>
        public async Task ClearStack(bool includeRoot = false, bool includeTop = false)
        {
            // Closing pages may leave the modal's bottom page on its own, so its Close item is
            // checked again.
            await ClearStack(Navigation, includeRoot, includeTop);
            if (_modalNavigation != null)
            {
                CheckModalCloseButton();
            }
        }
        
        /// <summary>
        /// Walks the pages below the top, from the top downward, removing each one and skipping the
        /// root unless includeRoot is set. Reverse buffers the pages before the first one is
        /// yielded, so removing pages inside the loop is safe. The top page is never removed here;
        /// it leaves only through PopAsync when includeTop is set. Example: [R, A, B, C] with
        /// includeRoot false and includeTop true visits B, A, R, removes B and A, then pops C,
        /// leaving [R].
        /// </summary>
        public async Task ClearStack(INavigation navigation, bool includeRoot = false, bool includeTop = false)
        {
            foreach (var page in navigation.NavigationStack.Take(navigation.NavigationStack.Count - 1).Reverse())
            {
                if (page != navigation.NavigationStack[0] || includeRoot)
                {
                    navigation.RemovePage(page);
                }
            }

            if (includeTop)
            {
                await navigation.PopAsync();
            }
        }

        public Task<bool> Close(ITalvabexViewModel viewModel)
        {
            // Closes the page bound to the view model with no platform-specific handling.
            return CloseHelper(viewModel, false);
        }

        /// <summary>
        /// Fix issue with IOS during close.
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public Task<bool> CloseForcefully(ITalvabexViewModel viewModel)
        {
            // The forceful handling is requested only on iOS; elsewhere this behaves exactly like
            // Close.
            bool forcefulClose = Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS;
            return CloseHelper(viewModel, forcefulClose);
        }

        /// <summary>
        /// Tries the open modal first. If the view model is not found there, or closing it failed
        /// and was logged, it falls through to the main page's stack. Returns false when neither
        /// stack holds the view model, or when it belongs to the root of the main stack.
        /// </summary>
        public async Task<bool> CloseHelper(ITalvabexViewModel viewModel, bool closeForcefully)
        {
            if (ModalNavigationExists)
            {
                var result = await TryCloseViewModelInModal(viewModel, _modalNavigation, closeForcefully);

                if (result)
                {
                    // If the only modal page was popped, _modalNavigation is now null and this
                    // check does nothing; otherwise the page left alone gets its Close item.
                    CheckModalCloseButton();
                    return true;
                }
            }

            if (await TryCloseViewModel(viewModel, Application.Current.MainPage.Navigation, closeForcefully))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans the stack from the bottom for the page whose view model equals the argument, stops
        /// that view model and takes the page off the stack. A matching root is never closed. A
        /// matching top page is popped only in the forceful case; every other match, the top page
        /// included when not forceful, is taken out with RemovePage.
        /// </summary>
        private async Task<bool> TryCloseViewModel(ITalvabexViewModel viewModel, INavigation navigation, bool closeForcefully)
        {
            // The snapshot keeps the loop stable while the stack changes, and it gives Last() a
            // fixed top page to compare against.
            var pages = navigation.NavigationStack.ToList();

            foreach (var page in pages)
            {
                var view = page as ITalvabexView;

                // Every page on the stack must implement ITalvabexView, or view is null and this
                // throws.
                if (viewModel.Equals(view.ViewModel))
                {
                    if (navigation.IsRoot(page))
                    {
                        return false;
                    }

                    // fix issue where last page has an animation, this will remove the animation (Android)
                    if (closeForcefully && page == pages.Last())
                    {
                        view.ViewModel.Stop();

                        // The cast requires the page's parent to implement
                        // INavigationPageController, as NavigationPage does; any other parent
                        // throws InvalidCastException.
                        var navPage = (INavigationPageController)page.Parent;

                        // Prevent the pop task from executing and canceling the animation settings
                        navPage.PopRequested += NavPage_PopRequested;

                        try
                        {
                            await navigation.PopAsync();
                        }
                        finally
                        {
                            // Unsubscribing in finally keeps the handler from touching later pops
                            // on the same navigation page, even when this pop throws.
                            navPage.PopRequested -= NavPage_PopRequested;
                        }

                    }
                    else
                    {
                        view.ViewModel.Stop();

                        // fix issue where last page has an animation, this will remove the animation (Android)
                        if (closeForcefully)
                        {
                            var navPage = (INavigationPageController)page.Parent;

                            // Prevent the pop task from executing and canceling the animation settings
                            navPage.PopRequested += NavPage_PopRequested;
                            try
                            {
                                navigation.RemovePage(page);
                            }
                            finally
                            {
                                navPage.PopRequested -= NavPage_PopRequested;
                            }
                        }
                        else
                        {
                            navigation.RemovePage(page);
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Modal counterpart of TryCloseViewModel. When the match is the only page in the modal,
        /// its view model is stopped, the whole modal is popped and the field is cleared; otherwise
        /// the page is removed from inside the modal with RemovePage. Pages that are not views are
        /// skipped, and exceptions are logged and reported as false.
        /// </summary>
        private async Task<bool> TryCloseViewModelInModal(ITalvabexViewModel viewModel, INavigation navigation, bool closeForcefully)
        {
            try
            {
                var pages = navigation.NavigationStack.ToList();

                foreach (var page in pages)
                {
                    if (page is ITalvabexView view && viewModel.Equals(view.ViewModel))
                    {
                        if (navigation.NavigationStack.Count == 1)
                        {
                            view.ViewModel.Stop();
                            await navigation.PopModalAsync();
                            _modalNavigation = null;
                        }
                        else
                        {
                            if (closeForcefully)
                            {
                                var navPage = (INavigationPageController)page.Parent;

                                navPage.PopRequested += NavPage_PopRequested;
                                try
                                {
                                    navigation.RemovePage(page);
                                }
                                finally
                                {
                                    navPage.PopRequested -= NavPage_PopRequested;
                                }
                            }
                            else
                            {
                                navigation.RemovePage(page);
                            }
                        }

                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
                return false;
            }
        }

        private void NavPage_PopRequested(object sender, NavigationRequestedEventArgs eventArgs)
        {
            // Attached only for the length of a forceful close; it clears the Task on the pop
            // request that the navigation page raises.
            eventArgs.Task = null;
        }

        /// <summary>
        /// Returns the first view model of the requested type, searching the modal stack before the
        /// main page's stack, or null when neither stack holds one.
        /// </summary>
        public TViewModel FindViewModel<TViewModel>()
            where TViewModel : class, ITalvabexViewModel
        {
            TViewModel viewModel = null;

            if (_modalNavigation != null)
            {
                viewModel = FindViewModel<TViewModel>(_modalNavigation);
                if (viewModel != null)
                {
                    return viewModel;
                }
            }

            return FindViewModel<TViewModel>(Application.Current.MainPage.Navigation);
        }

        public TViewModel FindViewModel<TViewModel>(INavigation navigation)
            where TViewModel : class, ITalvabexViewModel
        {
            var pages = navigation.NavigationStack;

            foreach (var page in pages)
            {
                // Every page on the stack must implement ITalvabexView, or view is null and this
                // throws. The first match from the bottom of the stack is returned.
                var view = page as ITalvabexView;

                // The type test also accepts view models derived from TViewModel, and a view whose
                // view model is null is passed over.
                if (view.ViewModel is TViewModel)
                {
                    return view.ViewModel as TViewModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Calls to this method are left out of builds without the DEBUG symbol; CallerMemberName
        /// supplies the calling method's name as a prefix.
        /// </summary>
        [Conditional("DEBUG")]
        private void TraceDebug(string message, [CallerMemberName] string memberName = null)
        {
            _tracer.TraceDebug(GetType().Name, $"{memberName}: {message}");
        }

        /// <summary>
        /// Builds a one-line snapshot such as {type=..., hash=...,
        /// NavigationStack=[NavigationPage(MainPage)], ModalStack=(empty)} for debug traces.
        /// </summary>
        private string DescribeNavigation(INavigation navigation)
        {
            if (null == navigation)
            {
                return "(null)";
            }

            return "{" +
                $"type={navigation.GetType().FullName}" +
                $", hash={navigation.GetHashCode()}" +
                $", NavigationStack={DescribePageStack(navigation.NavigationStack)}" +
                $", ModalStack={DescribePageStack(navigation.ModalStack)}" +
                "}";
        }

        /// <summary>
        /// Lists pages from bottom to top, separated by commas inside brackets, or "(empty)" for an
        /// empty stack.
        /// </summary>
        private string DescribePageStack(IReadOnlyList<Page> pages)
        {
            var result = string.Empty;
            if (pages.Any())
            {
                foreach (var page in pages)
                {
                    if (result.Length > 0)
                    {
                        result += ", ";
                    }

                    result += DescribePage(page);
                }

                result = "[" + result + "]";
            }
            else
            {
                result += "(empty)";
            }

            return result;
        }

        private string DescribePage(Page page)
        {
            string result;

            // A NavigationPage is described only by its current page, not by its whole stack.
            if (page is NavigationPage sp)
            {
                result = "NavigationPage(" + DescribeSimplePage(sp.CurrentPage) + ")";
            }
            else
            {
                result = DescribeSimplePage(page);
            }

            return result;
        }

        private string DescribeSimplePage(Page page)
        {
            return null == page ? "(null)" : page.GetType().Name;
        }
    }
}
