/*
 * One tab header, made of a title label and a selection bar, restyled whenever IsSelected is set.
 * The constructor picks Fill or Start width and applies the unselected look, since _isSelected
 * starts false.
 */
namespace Lanrovo.Mobile.Views
{
    public partial class TalvabexTabView : ContentView
    {
        private bool _isSelected;

        /// <summary>
        /// Stored only in TitleLabel; there is no backing field.
        /// </summary>
        public string Title
        {
            get { return TitleLabel.Text; }
            set { TitleLabel.Text = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            // Restyles on every set, even when the value is unchanged.
            set
            {
                _isSelected = value;
                SetTabStyle(_isSelected);
            }
        }

        public TalvabexTabView(bool fixedLayout = true)
        {
            InitializeComponent();

            // Fill stretches the tab to its share of a fixed row; Start keeps it at content width
            // for scrolling.
            if (fixedLayout)
            {
                Container.HorizontalOptions = LayoutOptions.Fill;
            }
            else
            {
                Container.HorizontalOptions = LayoutOptions.Start;
            }
            SetTabStyle(_isSelected);
        }

        protected void SetTabStyle(bool isSelected)
        {
            var resources = App.Current.NamedResources;
            if (_isSelected)
            {
                TitleLabel.Style = App.Current.NamedResources.selectedTabTextStyle;
                // Text color is picked from RequestedTheme at the time of the call, whereas the
                // bar color is set per theme by SetAppThemeColor and follows later theme changes.
                TitleLabel.TextColor = App.Current.RequestedTheme == AppTheme.Light ? resources.lanrovoRedColor : resources.tabBarUnSelectedTextColor_2;
                SelectedBar.SetAppThemeColor(BoxView.ColorProperty, resources.lanrovoRedColor, resources.lanrovoWhite);
            }
            else
            {
                TitleLabel.Style = App.Current.NamedResources.unselectedTabTextStyle;
                TitleLabel.TextColor = App.Current.RequestedTheme == AppTheme.Light ? resources.lightBlack : resources.darkSilver;
                SelectedBar.SetAppThemeColor(BoxView.ColorProperty, resources.separatorColor_1, resources.separatorColor_2);
            }
        }
    }
}
