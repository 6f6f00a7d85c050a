/*
 * Builds the MAUI item template for one refund confirmation ticket and resolves its named styles.
 * Each row is a two-row grid: ticket type and seat captions on the left, and a price block on the
 * right spanning both rows. Every label binds by property name to ConfirmationTicketViewModel
 * members. Styles are found first in the view's resources, then in the application's.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
	public partial class TicketRefundsDetailView : TalvabexContentView
	{
		private DataTemplate CreateConfirmationTicketTemplate()
		{
			// The factory lambda runs for each templated item, so every item gets its own grid and
			// labels, and their bindings resolve against that item's binding context.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition(GridLength.Star),
						new ColumnDefinition(GridLength.Auto)
					},
					RowDefinitions =
					{
						new RowDefinition(GridLength.Auto),
						new RowDefinition(GridLength.Auto)
					},
					ColumnSpacing = 0d,
					RowSpacing = 0d
				};

				var ticketTypeLabel = new Label
				{
					Margin = new Thickness(0d),
					Style = FindStyle("smallTextStyle"),
					VerticalTextAlignment = TextAlignment.Center
				};
				ticketTypeLabel.SetBinding(Label.TextProperty, nameof(ConfirmationTicketViewModel.TicketTypeCaption));
				Grid.SetRow(ticketTypeLabel, 0);
				Grid.SetColumn(ticketTypeLabel, 0);
				grid.Children.Add(ticketTypeLabel);

				var seatLabel = new Label
				{
					Margin = new Thickness(0d),
					Style = FindStyle("tinyTextStyle"),
					VerticalTextAlignment = TextAlignment.Center
				};
				seatLabel.SetBinding(Label.TextProperty, nameof(ConfirmationTicketViewModel.SeatCaption));
				Grid.SetRow(seatLabel, 1);
				Grid.SetColumn(seatLabel, 0);
				grid.Children.Add(seatLabel);

				var priceStack = new VerticalStackLayout
				{
					Spacing = 0d
				};
				// Spanning both rows in the Auto column lets the price block size to its content,
				// while the Star column gives the captions the rest of the width.
				Grid.SetRow(priceStack, 0);
				Grid.SetRowSpan(priceStack, 2);
				Grid.SetColumn(priceStack, 1);

				var priceRow = new HorizontalStackLayout
				{
					HorizontalOptions = LayoutOptions.End,
					Spacing = 0d
				};

				var originalPriceLabel = new Label
				{
					Margin = new Thickness(0d),
					Style = FindStyle("tinyTextStyle"),
					TextDecorations = TextDecorations.Strikethrough,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The struck-through original price shows only when ShowOriginalPrice is true;
				// otherwise the right-aligned row holds just the current price.
				originalPriceLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ConfirmationTicketViewModel.ShowOriginalPrice));
				originalPriceLabel.SetBinding(Label.TextProperty, nameof(ConfirmationTicketViewModel.OriginalPriceFormatted));
				priceRow.Children.Add(originalPriceLabel);

				var ticketPriceLabel = new Label
				{
					Margin = new Thickness(6d, 0d, 0d, 0d),
					HorizontalOptions = LayoutOptions.End,
					Style = FindStyle("smallTextStyle"),
					VerticalTextAlignment = TextAlignment.Center
				};
				ticketPriceLabel.SetBinding(Label.TextProperty, nameof(ConfirmationTicketViewModel.TicketPriceFormatted));
				priceRow.Children.Add(ticketPriceLabel);

				priceStack.Children.Add(priceRow);

				var discountLabel = new Label
				{
					HorizontalOptions = LayoutOptions.End,
					Style = FindStyle("tinyTextStyle"),
					VerticalTextAlignment = TextAlignment.Center
				};
				discountLabel.SetBinding(Label.TextProperty, nameof(ConfirmationTicketViewModel.DiscountPriceDescriptionFormatted));
				priceStack.Children.Add(discountLabel);

				grid.Children.Add(priceStack);

				return grid;
			});
		}

		private Style FindStyle(string key)
		{
			// Returns the first value found under the key. A value that is not a Style gives null
			// and does not fall back to the application's resources.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value as Style;

			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;

			return null;
		}
    }
}
