/*
 * Gives the page's CollectionView a row template built in code: each item becomes a padded grid
 * with a check box tracking the item's IsSelected and a bold label showing its DisplayName.
 */
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SortFilterMoviesPage : TalvabexContentPage<SortFilterMoviesViewModel>
{
	public SortFilterMoviesPage()
	{
		// Must run first, since it assigns the named CollectionView field used below.
		InitializeComponent();

        CollectionView.ItemTemplate = new DataTemplate(() =>
        {
            Grid grid = new Grid { Padding = new(10) };

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Two auto-width columns: check box in column 0, label in column 1.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            InputKit.Shared.Controls.CheckBox checkBox = new()
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = Application.Current.Resources["inputKitCheckBoxStyle"] as Style
            };
            Grid.SetColumn(checkBox, 0);
            checkBox.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
            // Two-way, so ticking the box writes IsSelected back onto the item.
            checkBox.SetBinding(InputKit.Shared.Controls.CheckBox.IsCheckedProperty, new Binding(nameof(Item.IsSelected), BindingMode.TwoWay));
            // The command comes from the BindingContext of the element named FilterSection rather
            // than from the row item; that element is looked up each time the template builds a
            // row.
            checkBox.SetBinding(InputKit.Shared.Controls.CheckBox.CheckChangedCommandProperty, new Binding("BindingContext.CheckBoxChangedCommand", source: this.FindByName<Element>("FilterSection")));
            // Passes the row item so the command can tell which entry changed.
            checkBox.SetBinding(InputKit.Shared.Controls.CheckBox.CommandParameterProperty, new Binding("."));
            grid.Children.Add(checkBox);

            Label label = new()
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                Style = Application.Current.Resources["tl_Regular14Style"] as Style,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, 1);
            label.SetBinding(Label.TextProperty, new Binding("DisplayName"));
            grid.Children.Add(label);

            return grid;
        });
        
    }
}
