using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// One gift card in the dashboard's gift card section: name and balance; a tap opens its barcode.
/// </summary>
public class AccountDashboardGiftCardItemView : ContentView
{
    public static readonly BindableProperty IsMCPTierProperty = BindableProperty.Create(nameof(IsMCPTier), typeof(bool), typeof(AccountDashboardGiftCardItemView),
        propertyChanged: (b, o, n) => ((AccountDashboardGiftCardItemView)b)._name.FontAttributes = (bool)n ? FontAttributes.Bold : FontAttributes.None);

    readonly Label _name = new();

    /// <summary>
    /// Platinum members see the name in bold.
    /// </summary>
    public bool IsMCPTier { get => (bool)GetValue(IsMCPTierProperty); set => SetValue(IsMCPTierProperty, value); }

    public AccountDashboardGiftCardItemView()
    {
        _name.SetBinding(Label.TextProperty, nameof(GiftCard.Name));
        var balance = new Label();
        balance.SetBinding(Label.TextProperty, new Binding(nameof(GiftCard.Balance), stringFormat: "Balance {0:C}"));
        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) => ServiceHelper.GetService<AccountDashboardViewModel>()?.ShowGiftCardCommand.Execute(BindingContext as GiftCard);
        GestureRecognizers.Add(tap);
        Content = new VerticalStackLayout { Padding = new Thickness(0, 5), Children = { _name, balance } };
    }
}
