/*
 * Builds, in code, the visual for one savings row: a grid whose left column holds a wrapping title
 * and whose right column holds an amount. Both labels are bound to properties of the row's data
 * item. Their styles and the amount converter are fetched by key from application-wide resources
 * through FindResource.
 */
namespace Lanrovo.Mobile.Views;

public partial class SIATFullRefundDetailView : global::Lanrovo.Mobile.Views.Base.TalvabexContentView
{
	private sealed partial class SavingsRowTemplate
	{
		internal object LoadDataTemplate()
		{
			global::Microsoft.Maui.Controls.Grid grid = new global::Microsoft.Maui.Controls.Grid
			{
				ColumnSpacing = 0.0,
				RowSpacing = 0.0
			};
			// The star column takes the remaining width so a long title wraps, while the auto
			// column shrinks to fit the amount.
			grid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition { Width = global::Microsoft.Maui.GridLength.Star });
			grid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition { Width = global::Microsoft.Maui.GridLength.Auto });
			grid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition { Height = global::Microsoft.Maui.GridLength.Auto });
			grid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition { Height = global::Microsoft.Maui.GridLength.Auto });

			global::Microsoft.Maui.Controls.Label titleLabel = new global::Microsoft.Maui.Controls.Label
			{
				Margin = new global::Microsoft.Maui.Thickness(0.0, 20.0, 0.0, 0.0),
				LineBreakMode = global::Microsoft.Maui.LineBreakMode.WordWrap,
				Style = (global::Microsoft.Maui.Controls.Style)FindResource("tl_Emphasized14Style")
			};
			global::Microsoft.Maui.Controls.Grid.SetRow(titleLabel, 0);
			global::Microsoft.Maui.Controls.Grid.SetColumn(titleLabel, 0);
			// Binding paths resolve against each row's BindingContext; nameof keeps the path
			// matching the model property's name.
			titleLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding(nameof(global::Lanrovo.Web.Umbraco.Mobile.ApiModels.SubscriptionsSaving.Title)));
			grid.Children.Add(titleLabel);

			global::Microsoft.Maui.Controls.Label amountLabel = new global::Microsoft.Maui.Controls.Label
			{
				Margin = new global::Microsoft.Maui.Thickness(0.0, 20.0, 0.0, 0.0),
				HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.End,
				LineBreakMode = global::Microsoft.Maui.LineBreakMode.WordWrap,
				Style = (global::Microsoft.Maui.Controls.Style)FindResource("tl_Emphasized14Style")
			};
			global::Microsoft.Maui.Controls.Grid.SetRow(amountLabel, 0);
			global::Microsoft.Maui.Controls.Grid.SetColumn(amountLabel, 1);
			// The amount runs through the application's CurrencyConverter resource, which receives
			// "P" as its parameter unchanged.
			amountLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding(nameof(global::Lanrovo.Web.Umbraco.Mobile.ApiModels.SubscriptionsSaving.Amount), converter: (global::Microsoft.Maui.Controls.IValueConverter)FindResource("CurrencyConverter"), converterParameter: "P"));
			grid.Children.Add(amountLabel);

			return grid;
		}

		/// <summary>
		/// Returns null when there is no current application or the key is missing. The casts at
		/// the call sites then yield a null Style or a null converter, and a null converter leaves
		/// the amount unconverted.
		/// </summary>
		private static object FindResource(string key)
		{
			object value = null;
			global::Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out value);
			return value;
		}
	}
}
