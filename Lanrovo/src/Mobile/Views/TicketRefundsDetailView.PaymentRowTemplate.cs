/*
 * Builds the visual tree for one payment row in code: a two-column grid with the payment type and
 * card number on the left and the amount on the right. Each call returns a new grid. Styles and
 * converters are looked up by key through FindResource, which searches parentValues in order and
 * then the application's resources.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui.Controls.Internals;

namespace Lanrovo.Mobile.Views;

public partial class TicketRefundsDetailView : TalvabexContentView
{
	private sealed partial class RefundTemplates
	{
		internal sealed partial class PaymentRowTemplate
		{
			internal object LoadDataTemplate()
			{
				var grid = new Grid
				{
					ColumnSpacing = 0d,
					RowSpacing = 0d,
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};

				// The grid gets its own name scope, so the "PaymentLabel" name registered below is
				// scoped to this row.
				var nameScope = new NameScope();
				NameScope.SetNameScope(grid, nameScope);

				var paymentStack = new HorizontalStackLayout();
				paymentStack.SetValue(Grid.ColumnProperty, 0);

				var paymentTypeLabel = new Label
				{
					Margin = new Thickness(0d, 0d, 10d, 0d),
					Style = (Style)FindResource("tl_RewardDescTextStyle")
				};
				paymentTypeLabel.SetBinding(Label.TextProperty, new Binding(nameof(Payment.PaymentType)));
				paymentStack.Children.Add(paymentTypeLabel);

				var cardNumberLabel = new Label
				{
					LineBreakMode = LineBreakMode.WordWrap,
					Style = (Style)FindResource("tl_RewardDescTextStyle")
				};
				// The card number is passed through the paymentCardNumberConverter resource before
				// it is shown.
				cardNumberLabel.SetBinding(Label.TextProperty, new Binding(nameof(Payment.CardNumber), converter: (IValueConverter)FindResource("paymentCardNumberConverter")));
				paymentStack.Children.Add(cardNumberLabel);

				grid.Children.Add(paymentStack);

				var amountLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.End,
					Style = (Style)FindResource("tl_RewardDescTextStyle"),
					WidthRequest = 75d
				};
				((INameScope)nameScope).RegisterName("PaymentLabel", amountLabel);
				// StyleId is filled from the registered name only when nothing has set it yet.
				if (amountLabel.StyleId == null)
				{
					amountLabel.StyleId = "PaymentLabel";
				}
				amountLabel.SetValue(Grid.ColumnProperty, 1);
				// The path "." binds the whole payment item, not one property, so
				// paymentToAmountConverter receives the full object.
				amountLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("paymentToAmountConverter")));
				grid.Children.Add(amountLabel);

				return grid;
			}

			/// <summary>
			/// Returns the first match it finds. It checks each parentValues entry in order,
			/// looking in a VisualElement's Resources or directly in a ResourceDictionary. It then
			/// tries Application.Current's resources and returns null if no match is found.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var value in parentValues)
					{
						if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementResource))
						{
							return elementResource;
						}
						if (value is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryResource))
						{
							return dictionaryResource;
						}
					}
				}

				var application = Application.Current;
				if (application != null && application.Resources.TryGetValue(key, out var applicationResource))
				{
					return applicationResource;
				}

				return null;
			}
		}
	}
}
