/*
 * Builds the item template for a list of payments, one two-column grid per item. The left column
 * holds the payment type and a converted card number side by side. The right column holds a
 * fixed-width, right-aligned amount label that gets its text from a converter. Styles and
 * converters are looked up by key, first up this view's parent chain and then in the application
 * resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Lanrovo.Mobile.Converters;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SIATFullRefundDetailView : TalvabexContentView
{
	public SIATFullRefundDetailView()
	{
		InitializeComponent();
	}

	private DataTemplate CreatePaymentTemplate()
	{
		// The factory runs each time the template creates an item view, so every resource lookup
		// below happens then, against the parent chain as it stands at that moment.
		return new DataTemplate(() =>
		{
			// Column 0 takes whatever width remains after column 1 sizes itself to the 75-wide
			// amount label.
			var grid = new Grid
			{
				ColumnSpacing = 0,
				RowSpacing = 0,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};

			var paymentInfoLayout = new HorizontalStackLayout();
			Grid.SetColumn(paymentInfoLayout, 0);

			var paymentTypeLabel = new Label
			{
				Margin = new Thickness(0, 0, 10, 0),
				Style = (Style)FindStaticResource("tl_RewardDescTextStyle")
			};
			paymentTypeLabel.SetBinding(Label.TextProperty, new Binding(nameof(Payment.PaymentType)));
			paymentInfoLayout.Children.Add(paymentTypeLabel);

			var cardNumberLabel = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap,
				Style = (Style)FindStaticResource("tl_RewardDescTextStyle")
			};
			cardNumberLabel.SetBinding(Label.TextProperty, new Binding(nameof(Payment.CardNumber),
				converter: (IValueConverter)FindStaticResource("paymentCardNumberConverter")));
			paymentInfoLayout.Children.Add(cardNumberLabel);

			grid.Children.Add(paymentInfoLayout);

			var paymentLabel = new Label
			{
				StyleId = "PaymentLabel",
				HorizontalTextAlignment = TextAlignment.End,
				Style = (Style)FindStaticResource("tl_RewardDescTextStyle"),
				WidthRequest = 75
			};
			Grid.SetColumn(paymentLabel, 1);
			// The path "." passes the whole bound item, not a single property, to the converter.
			paymentLabel.SetBinding(Label.TextProperty, new Binding(".",
				converter: (IValueConverter)FindStaticResource("paymentToAmountConverter")));
			grid.Children.Add(paymentLabel);

			return grid;
		});
	}

	private object FindStaticResource(string key)
	{
		// The nearest match wins: a key on this view hides the same key on any ancestor or on the
		// application.
		for (Element element = this; element != null; element = element.Parent)
		{
			if (element is VisualElement visualElement && visualElement.Resources != null
				&& visualElement.Resources.TryGetValue(key, out var value))
				return value;
		}

		if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
			return appValue;

		// A missing key yields null, and the casts above pass that null on without throwing.
		return null;
	}
}
