using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace Lanrovo.Mobile.Views {
    [global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Views\\Concessions\\SIATConfirmationPurchaseView.xaml")]
    public partial class SIATConfirmationPurchaseView : global::Lanrovo.Mobile.Views.TalvabexContentView {
        
        private object LoadConcessionItemTemplate() {
            global::Microsoft.Maui.Controls.Grid itemGrid = new global::Microsoft.Maui.Controls.Grid {
                ColumnSpacing = 5d,
                RowSpacing = 0d
            };
            itemGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition { Width = global::Microsoft.Maui.GridLength.Star });
            itemGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition { Width = global::Microsoft.Maui.GridLength.Auto });
            itemGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition { Height = global::Microsoft.Maui.GridLength.Auto });
            itemGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition { Height = global::Microsoft.Maui.GridLength.Auto });

            global::Microsoft.Maui.Controls.Label lblConcessionTitle = new global::Microsoft.Maui.Controls.Label {
                Style = FindStyle("smallTextStyle"),
                VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Center
            };
            global::Microsoft.Maui.Controls.Grid.SetRow(lblConcessionTitle, 0);
            global::Microsoft.Maui.Controls.Grid.SetColumn(lblConcessionTitle, 0);
            lblConcessionTitle.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, nameof(ConfirmationConcessionItemViewModel.FormattedLineItem));
            itemGrid.Children.Add(lblConcessionTitle);

            global::Microsoft.Maui.Controls.Label lblConcessionPrice = new global::Microsoft.Maui.Controls.Label {
                Style = FindStyle("smallTextStyle"),
                VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Center
            };
            global::Microsoft.Maui.Controls.Grid.SetRow(lblConcessionPrice, 0);
            global::Microsoft.Maui.Controls.Grid.SetColumn(lblConcessionPrice, 1);
            lblConcessionPrice.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, nameof(ConfirmationConcessionItemViewModel.ProductSubTotalFormatted));
            itemGrid.Children.Add(lblConcessionPrice);

            global::Microsoft.Maui.Controls.Label lblProductIngredient = new global::Microsoft.Maui.Controls.Label {
                Margin = new global::Microsoft.Maui.Thickness(0d, 0d, 0d, 10d),
                Style = FindStyle("tinyTextStyle"),
                HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start,
                VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Center
            };
            global::Microsoft.Maui.Controls.Grid.SetRow(lblProductIngredient, 1);
            global::Microsoft.Maui.Controls.Grid.SetColumn(lblProductIngredient, 0);
            lblProductIngredient.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, nameof(ConfirmationConcessionItemViewModel.ShowProductIngredient));
            lblProductIngredient.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, nameof(ConfirmationConcessionItemViewModel.ProductIngredient));
            itemGrid.Children.Add(lblProductIngredient);

            return itemGrid;
        }

        private global::Microsoft.Maui.Controls.Style FindStyle(string key) {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value as global::Microsoft.Maui.Controls.Style;
            if (global::Microsoft.Maui.Controls.Application.Current?.Resources != null
                && global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value))
                return value as global::Microsoft.Maui.Controls.Style;
            return null;
        }
    }
}
