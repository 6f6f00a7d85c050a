/*
 * Keeps the arrow icon beside each of four collapsible sections (upcoming, available, used,
 * expired) in step with whether that section is open. It also keeps the enclosing scroll view
 * sized to its content. The constructor wires the handlers and sets every arrow to its down image.
 * Each expander's ExpandedChanged handler then swaps its own arrow between the up and down images.
 * Stop removes the same subscriptions once the view is finished.
 */
using CommunityToolkit.Maui.Core;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieRewardsHistoryCreditTabView : TalvabexContentView<MovieRewardsHistoryCreditViewModel>
{
    public MovieRewardsHistoryCreditTabView()
    {
        InitializeComponent();
        // Opening or closing a section changes MainStack's height, so this hook is what lets
        // MainScroll pick up the new content size.
        MainStack.SizeChanged += MainStack_SizeChanged;
        UpcomingExpander.ExpandedChanged += UpcomingExpander_ExpandedChanged;
        AvailExpander.ExpandedChanged += AvailExpander_ExpandedChanged;
        UsedExpander.ExpandedChanged += UsedExpander_ExpandedChanged;
        ExpiredExpander.ExpandedChanged += ExpiredExpander_ExpandedChanged;
        // SetAppTheme uses the first source in the light theme and the second in the dark theme,
        // so the icon follows theme switches without further code; each arrow shows the down image
        // until its expander first raises ExpandedChanged.
        UpcomingExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.downArrowImage_1, (FileImageSource)App.Current.NamedResources.downArrowImage_2);
        AvailExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.downArrowImage_1, (FileImageSource)App.Current.NamedResources.downArrowImage_2);
        UsedExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.downArrowImage_1, (FileImageSource)App.Current.NamedResources.downArrowImage_2);
        ExpiredExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.downArrowImage_1, (FileImageSource)App.Current.NamedResources.downArrowImage_2);
    }

    /// <summary>
    /// Reads IsExpanded on the expander rather than the event args: up arrow when expanded, down
    /// when collapsed, again as a light/dark pair; the three handlers below follow the same
    /// pattern, each for its own expander and image.
    /// </summary>
    private void ExpiredExpander_ExpandedChanged(object sender, CommunityToolkit.Maui.Core.ExpandedChangedEventArgs e)
    {
        if (ExpiredExpander.IsExpanded)
            ExpiredExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.upArrowImage_1, (FileImageSource)App.Current.NamedResources.upArrowImage_2);
        else
            ExpiredExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.downArrowImage_1, (FileImageSource)App.Current.NamedResources.downArrowImage_2);
    }

    private void UsedExpander_ExpandedChanged(object sender, CommunityToolkit.Maui.Core.ExpandedChangedEventArgs e)
    {
        if (UsedExpander.IsExpanded)
            UsedExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.upArrowImage_1, (FileImageSource)App.Current.NamedResources.upArrowImage_2);
        else
            UsedExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.downArrowImage_1, (FileImageSource)App.Current.NamedResources.downArrowImage_2);
    }

    private void AvailExpander_ExpandedChanged(object sender, CommunityToolkit.Maui.Core.ExpandedChangedEventArgs e)
    {
        if (AvailExpander.IsExpanded)
            AvailExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.upArrowImage_1, (FileImageSource)App.Current.NamedResources.upArrowImage_2);
        else
            AvailExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.downArrowImage_1, (FileImageSource)App.Current.NamedResources.downArrowImage_2);
    }

    private void UpcomingExpander_ExpandedChanged(object sender, CommunityToolkit.Maui.Core.ExpandedChangedEventArgs e)
    {
        if (UpcomingExpander.IsExpanded)
            UpcomingExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.upArrowImage_1, (FileImageSource)App.Current.NamedResources.upArrowImage_2);
        else
            UpcomingExpanderImage.SetAppTheme(Microsoft.Maui.Controls.Image.SourceProperty, (FileImageSource)App.Current.NamedResources.downArrowImage_1, (FileImageSource)App.Current.NamedResources.downArrowImage_2);
    }

    /// <summary>
    /// ForceLayout makes MainScroll measure its content again, so the scrollable range matches the
    /// stack's new height instead of the old one.
    /// </summary>
    void MainStack_SizeChanged(object sender, EventArgs e)
    {
        this.MainScroll.ForceLayout();
    }

    /// <summary>
    /// Detaches exactly the five handlers added in the constructor, so the expanders and MainStack
    /// stop holding delegates to this view; after this, toggling a section no longer flips its
    /// arrow or relayouts the scroll view.
    /// </summary>
    public override void Stop()
    {
        base.Stop();
        MainStack.SizeChanged -= MainStack_SizeChanged;
        UpcomingExpander.ExpandedChanged -= UpcomingExpander_ExpandedChanged;
        AvailExpander.ExpandedChanged -= AvailExpander_ExpandedChanged;
        UsedExpander.ExpandedChanged -= UsedExpander_ExpandedChanged;
        ExpiredExpander.ExpandedChanged -= ExpiredExpander_ExpandedChanged;
    }

}
