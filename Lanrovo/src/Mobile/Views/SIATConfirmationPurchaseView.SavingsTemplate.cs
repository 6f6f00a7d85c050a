/*
 * Builds, in code, the layout for one savings entry: a grid with the title in a stretching left
 * column and the amount right-aligned in a column sized to its text. Both labels bind by path
 * only, so they read Title and Amount from whatever BindingContext the grid receives. Styles and
 * the converter come from FindTemplateResource.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class SIATConfirmationPurchaseView : TalvabexContentView
{
    object LoadDataTemplate() {
        var grid = new Grid
        {
            ColumnSpacing = 0d,
            RowSpacing = 0d,
        };
        // The Star column takes the width the Auto amount column leaves, so a long title wraps
        // instead of pushing the amount out.
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        var titleLabel = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindTemplateResource("tl_Emphasized14Style"),
        };
        Grid.SetRow(titleLabel, 0);
        Grid.SetColumn(titleLabel, 0);
        titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(SubscriptionsSaving.Title)));
        grid.Children.Add(titleLabel);

        var amountLabel = new Label
        {
            Margin = new Thickness(0d, 20d, 0d, 0d),
            HorizontalOptions = LayoutOptions.End,
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)FindTemplateResource("tl_Emphasized14Style"),
        };
        Grid.SetRow(amountLabel, 0);
        Grid.SetColumn(amountLabel, 1);
        // The amount is formatted by the CurrencyConverter resource with the parameter "P", which
        // that converter interprets.
        amountLabel.SetBinding(Label.TextProperty, new Binding(nameof(SubscriptionsSaving.Amount),
            converter: (IValueConverter)FindTemplateResource("CurrencyConverter"),
            converterParameter: "P"));
        grid.Children.Add(amountLabel);

        return grid;
    }

    /// <summary>
    /// Checks this view's own resources first and falls back to the application's. If neither has
    /// the key, the application dictionary's indexer throws.
    /// </summary>
    object FindTemplateResource(string key) =>
        Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
}
