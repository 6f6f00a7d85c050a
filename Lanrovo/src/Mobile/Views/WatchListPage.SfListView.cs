/*
 * Builds the watch list's item template in code and assigns it to the SfListView once the XAML is
 * loaded, with each item showing a group name and description bound from its data. When the
 * binding context changes, sticky headers are switched on if the list is grouping.
 */
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Maui.Alerts;

namespace Lanrovo.Mobile.Views;

public partial class WatchListPage : TalvabexContentPage<WatchListViewModel>
{
	public WatchListPage()
	{
		// Must run before the template is assigned, because it creates SfListViewWatchlist from
		// the XAML.
		InitializeComponent();

        DataTemplate loadDataTemplate = new(() =>
        {

            VerticalStackLayout layout = new VerticalStackLayout
            {
                Margin = new Thickness(20, 10, 20, 10),
                Spacing = 0d
            };

            Label label1 = new Label();
            // The visibility binding sits on the whole layout, so name and description show or
            // hide together as GroupName passes through the converter resource.
            layout.SetBinding(IsVisibleProperty, new Binding(
                                                            path: "GroupName",
                                                            converter: Application.Current.Resources["IsStringNotNullOrWhiteSpaceConverter"] as IValueConverter));

            label1.SetValue(StyleProperty, Application.Current.Resources["sectionHeaderStyle"]);

            label1.SetBinding(Label.TextProperty, new Binding("GroupName"));
            layout.Children.Add(label1);

            Label label2 = new Label();
            label2.SetValue(StyleProperty, Application.Current.Resources["smallTextStyle"]);
            label2.SetBinding(Label.TextProperty, new Binding("GroupDesc"));
            layout.Children.Add(label2);

            return layout;
        }); 

        SfListViewWatchlist.ItemTemplate = loadDataTemplate;

    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // This only sets IsStickyHeader to true; it is left unchanged when IsGrouping is false.
        if(SfListViewWatchlist.IsGrouping)
            SfListViewWatchlist.IsStickyHeader = true;
    }
}
