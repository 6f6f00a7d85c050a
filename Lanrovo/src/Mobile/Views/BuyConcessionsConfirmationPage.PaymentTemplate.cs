/*
 * Builds the template that shows each payment as a vertical stack of two labels, its payment type
 * above its card number, both bound by property name to the item the template displays.
 */
namespace Lanrovo.Mobile.Views
{
    using Lanrovo.Mobile.ViewModels;
    using Lanrovo.Web.Umbraco.Mobile.ApiModels;
    using CommunityToolkit.Maui.Views;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Xaml;

    public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<BuyConcessionsConfirmationViewModel>
    {
        private static DataTemplate CreatePaymentTemplate()
        {
            // The factory runs once per displayed item, so each item gets its own labels and
            // layout.
            return new DataTemplate(() =>
            {
                var paymentTypeLabel = new Label();
                // nameof keeps the path matched to Payment's property, but the binding resolves at
                // runtime against whatever object is the context.
                paymentTypeLabel.SetBinding(Label.TextProperty, nameof(Payment.PaymentType));

                var cardNumberLabel = new Label();
                cardNumberLabel.SetBinding(Label.TextProperty, nameof(Payment.CardNumber));

                var layout = new VerticalStackLayout
                {
                    Children =
                    {
                        paymentTypeLabel,
                        cardNumberLabel
                    }
                };
                // The path "." binds to the source object itself, so the layout's context is the
                // displayed item, which the labels inherit.
                layout.SetBinding(BindableObject.BindingContextProperty, ".");

                return layout;
            });
        }
    }
}
