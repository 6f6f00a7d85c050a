/*
 * Hosts a row of tab views inside a container that is chosen by the layout style, either fixed or
 * scrollable. The constructor builds the fixed container, and setting TabLayoutStyle builds a
 * fresh container and makes it the Content. CreateTabs fills the shared _tabs list and the
 * container in the same order, and attaches a tap recognizer to each tab. A tap looks up the tab's
 * position in _tabs, raises TabSelectionChanged, then marks that tab selected and, in scrollable
 * style, scrolls it into view.
 */
using System.Runtime.CompilerServices;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class TalvabexTabControl : ContentView
    {
        public event EventHandler<TabSelectionChangedArgs> TabSelectionChanged;
        public static readonly BindableProperty TabLayoutStyleProperty
            = BindableProperty.Create(nameof(TabLayoutStyle),
                typeof(TabLayoutStyle),
                typeof(TalvabexContentView),
                TabLayoutStyle.Fixed,
                BindingMode.OneWay);

        protected ITalvabexTabContainerView _tabContainerView;
        protected List<TalvabexTabView> _tabs = new List<TalvabexTabView>();

        public TalvabexTabControl()
        {
            // Runs with the default style, Fixed, so _tabContainerView is non-null before any
            // CreateTabs call.
            SetupTabLayout(TabLayoutStyle);
        }

        public TabLayoutStyle TabLayoutStyle
        {
            get => (TabLayoutStyle)GetValue(TabLayoutStyleProperty);
            set => SetValue(TabLayoutStyleProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A new style swaps in a new, empty container; tabs reach a container only through
            // CreateTabs.
            if (propertyName == nameof(TabLayoutStyle))
            {
                SetupTabLayout(TabLayoutStyle);
            }
        }

        private void SetupTabLayout(TabLayoutStyle style)
        {
            // Style values other than these two leave the current container and Content unchanged.
            switch (style)
            {
                case TabLayoutStyle.Fixed:
                    _tabContainerView = CreateFixedLayout();
                    Content = _tabContainerView.View;
                    break;

                case TabLayoutStyle.Scrollable:
                    _tabContainerView = CreateScrollableLayout();
                    Content = _tabContainerView.View;
                    break;
            }
        }

        private ITalvabexTabContainerView CreateFixedLayout()
        {
            return new TalvabexFixedTabContainerView();
        }

        private ITalvabexTabContainerView CreateScrollableLayout()
        {
            return new TalvabexScrollableTabContainerView();
        }

        public void CreateTabs(IList<TalvabexViewModel> tabViewModels)
        {
            _tabs.Clear();
            _tabContainerView.ClearTabs();

            // The loop index is both the tab's position in _tabs and the slot passed to AddTab,
            // which keeps tap lookups and scroll targets aligned.
            for (int i = 0; i < tabViewModels.Count; i++)
            {
                var tab = new TalvabexTabView();
                tab.Title = tabViewModels[i].Title;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += TabTapped;
                tab.GestureRecognizers.Add(tapGestureRecognizer);
                _tabs.Add(tab);
                _tabContainerView.AddTab(tab, i);
            }
        }

        /// <summary>
        /// Same as the view-model overload, but it takes titles directly and clears through
        /// ClearTabs.
        /// </summary>
        public void CreateTabs(IList<string> tabNames)
        {
            _tabs.Clear();
            ClearTabs();

            for (int i = 0; i < tabNames.Count; i++)
            {
                var tab = new TalvabexTabView();
                tab.Title = tabNames[i];
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += TabTapped;
                tab.GestureRecognizers.Add(tapGestureRecognizer);
                _tabs.Add(tab);
                _tabContainerView.AddTab(tab, i);
            }
        }

        public void ClearTabs()
        {
            foreach (var tab in _tabs)
            {
                tab.GestureRecognizers.Clear();
            }
            _tabContainerView.ClearTabs();
        }

        private async void TabTapped(object sender, EventArgs e)
        {
            if (sender is TalvabexTabView tab)
            {
                // IndexOf returns -1 for a tab that is not in _tabs; the event still fires with
                // -1, and SetSelected then ignores it.
                var index = _tabs.IndexOf(tab);

                // Raised before the selection changes, so handlers still see the previous tab's
                // IsSelected.
                TabSelectionChanged?.Invoke(sender, new TabSelectionChangedArgs()
                {
                    NewTabIndex = index
                });

                await SetSelected(index);
            }
        }

        public async Task SetSelected(int index)
        {
            // Out-of-range indexes are ignored: with three tabs, only 0 to 2 pass.
            if (index < 0 || index > _tabs.Count - 1)
                return;

            // Sets every tab, leaving exactly the one at index selected.
            for (int i = 0; i < _tabs.Count; i++)
            {
                if (index == i)
                {
                    _tabs[i].IsSelected = true;
                }
                else
                {
                    _tabs[i].IsSelected = false;
                }
            }

            if (TabLayoutStyle == TabLayoutStyle.Scrollable)
            {
                await ScrollTabIntoView(index);
            }
        }

        private async Task ScrollTabIntoView(int index)
        {
            if (_tabContainerView is TalvabexScrollableTabContainerView scrollable)
            {
                var scrollableBar = scrollable.ContainerScroll;
                // Uses the same index into the stack's children as into _tabs; a child that is not
                // a TalvabexTabView gives null.
                var navItem = scrollable.ContainerStack.Children[index] as TalvabexTabView;
                await scrollableBar.ScrollToAsync(navItem, ScrollToPosition.MakeVisible, true);
            }
        }
    }
}
