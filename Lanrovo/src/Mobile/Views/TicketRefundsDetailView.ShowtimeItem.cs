/*
 * Builds in code the layout for one showtime in the refund detail list: a bold title bound to the
 * showtime's title, then a stack of tickets and a stack of original concession items, each filled
 * by BindableLayout from the item's binding context. The constructor sets RefundDetailView's item
 * template, and FindResource looks up styles in this view's resources first, then in the
 * application's.
 */
using Lanrovo.Mobile.Converters;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class TicketRefundsDetailView : TalvabexContentView
{
    public TicketRefundsDetailView()
    {
        // This must run first so that RefundDetailView exists before its item template is set.
        InitializeComponent();
        BindableLayout.SetItemTemplate(RefundDetailView, new DataTemplate(LoadRefundDetailTemplate));
    }

    private View CreateShowtimeItemView()
    {
        var showtimeLayout = new VerticalStackLayout
        {
            Spacing = 0
        };

        // If the style key is in neither dictionary, the cast gives null and the label keeps its
        // default style.
        var titleLabel = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            FontSize = 16,
            HorizontalOptions = LayoutOptions.Start,
            LineBreakMode = LineBreakMode.TailTruncation,
            MaxLines = 2,
            Style = FindResource("tl_BodyTextBoldStyle") as Style,
            VerticalOptions = LayoutOptions.Start
        };
        // The path is resolved against each item's binding context, so an item with no Showtime
        // shows no title.
        titleLabel.SetBinding(Label.TextProperty, "Showtime.Title");
        showtimeLayout.Children.Add(titleLabel);

        var ticketsLayout = new VerticalStackLayout
        {
            Margin = new Thickness(0, 10, 0, 0),
            Spacing = 20
        };
        ticketsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ConfirmationShowtimeViewModel.Tickets));
        BindableLayout.SetItemTemplate(ticketsLayout, CreateConfirmationTicketTemplate());
        showtimeLayout.Children.Add(ticketsLayout);

        var concessionItemsLayout = new VerticalStackLayout
        {
            Margin = new Thickness(0, 20, 0, 0),
            Spacing = 10
        };
        concessionItemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ConfirmationShowtimeViewModel.OriginalConcessionItems));
        // Unlike FindResource, this looks only in this view's own Resources, not the
        // application's.
        BindableLayout.SetItemTemplate(concessionItemsLayout, (DataTemplate)Resources["loadDataTemplate"]);
        showtimeLayout.Children.Add(concessionItemsLayout);

        return showtimeLayout;
    }

    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        // When Application.Current is null, the comparison is false rather than true, so the
        // lookup falls through and returns null.
        if (Application.Current?.Resources.TryGetValue(key, out value) == true)
            return value;

        return null;
    }
}
