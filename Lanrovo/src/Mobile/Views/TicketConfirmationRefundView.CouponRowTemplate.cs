/*
 * Builds, in code, the visual row for one coupon in the refund confirmation view. The row is a
 * two-column grid: the title and optional promo code sit on the left, the amount is right-aligned
 * beside the title, and a separator runs beneath both. Each control binds to a Coupon property
 * through its binding context. Styles and converters are looked up from the owner element's
 * resource chain first and then from application resources.
 */
using Lanrovo.Mobile.Helpers;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class TicketConfirmationRefundView : TalvabexContentView
{
	private sealed class CouponRowTemplate
	{
		private readonly Element _owner;

		internal CouponRowTemplate(Element owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Each call returns a new grid, so every row gets its own controls. The bindings resolve
		/// against whatever BindingContext the row receives.
		/// </summary>
		internal object LoadDataTemplate()
		{
			var grid = new Grid
			{
				ColumnSpacing = 0,
				IsVisible = true,
				RowSpacing = 0
			};
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var titleLabel = new Label();
			Grid.SetRow(titleLabel, 0);
			Grid.SetColumn(titleLabel, 0);
			titleLabel.Margin = new Thickness(0, 20, 0, 0);
			titleLabel.FontSize = 16;
			titleLabel.LineBreakMode = LineBreakMode.WordWrap;
			titleLabel.Style = (Style)FindResource("tl_HeaderEmphasizedStyle");
			titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Coupon.Title)));
			grid.Children.Add(titleLabel);

			var promoCodeLabel = new Label();
			Grid.SetRow(promoCodeLabel, 1);
			Grid.SetColumn(promoCodeLabel, 0);
			promoCodeLabel.FontSize = 11;
			// The promo line hides when HasTextConverter reports no text. The format wraps the
			// code in parentheses, so "ABC" shows as "(ABC)".
			promoCodeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(Coupon.PromoCode), converter: (IValueConverter)FindResource("HasTextConverter")));
			promoCodeLabel.Style = (Style)FindResource("tl_Emphasized14Style");
			promoCodeLabel.SetBinding(Label.TextProperty, new Binding(nameof(Coupon.PromoCode), stringFormat: "({0})"));
			promoCodeLabel.VerticalTextAlignment = TextAlignment.Center;
			grid.Children.Add(promoCodeLabel);

			var amountLabel = new Label();
			Grid.SetRow(amountLabel, 0);
			Grid.SetColumn(amountLabel, 1);
			amountLabel.Margin = new Thickness(0, 20, 0, 0);
			amountLabel.HorizontalOptions = LayoutOptions.End;
			amountLabel.LineBreakMode = LineBreakMode.WordWrap;
			amountLabel.Style = (Style)FindResource("tl_Emphasized14Style");
			amountLabel.SetBinding(Label.TextProperty, new Binding(nameof(Coupon.Amount), converter: (IValueConverter)FindResource("CurrencyConverter")));
			grid.Children.Add(amountLabel);

			var separator = new BoxView();
			Grid.SetRow(separator, 2);
			Grid.SetColumn(separator, 0);
			// Spanning both columns in the last row makes the line run under the title and the
			// amount alike.
			Grid.SetColumnSpan(separator, 2);
			separator.Margin = new Thickness(0, 20, 0, 0);
			// The first resource applies in the light theme and the second in the dark theme.
			separator.SetAppTheme(BoxView.ColorProperty, FindResource("separatorColor_1"), FindResource("separatorColor_2"));
			separator.HeightRequest = 1.0;
			separator.HorizontalOptions = LayoutOptions.Fill;
			separator.VerticalOptions = LayoutOptions.Start;
			grid.Children.Add(separator);

			return grid;
		}

		private object FindResource(string key)
		{
			// The nearest definition wins. Ancestors that are not VisualElements are skipped, and
			// if the owner has no parents yet, only its own and the application resources are
			// searched.
			for (Element element = _owner; element != null; element = element.Parent)
			{
				if (element is VisualElement visualElement && visualElement.Resources.TryGetValue(key, out var value))
					return value;
			}

			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
				return appValue;

			// A missing key makes the whole template fail to load.
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
