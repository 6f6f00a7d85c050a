/*
 * Builds in code the view for one loyalty result: a vertical stack holding two word-wrapping
 * labels, bound to the item's Message and Caption. Each call creates new controls.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class SubscriptionConfirmationPage : TalvabexContentPage<SubscriptionConfirmationViewModel>
    {
        private sealed partial class LoyaltyResultMessageTemplate
        {
            internal object LoadDataTemplate()
            {
                var loyaltyMessageLabel = new Label
                {
                    StyleId = "LoyaltyMessageLabel",
                    LineBreakMode = LineBreakMode.WordWrap
                };
                // A dynamic resource keeps the label restyled if "smallTextStyle" is replaced in
                // the resource dictionaries at run time.
                loyaltyMessageLabel.SetDynamicResource(VisualElement.StyleProperty, "smallTextStyle");
                // The binding path is resolved against the label's BindingContext, and nameof
                // keeps it in step if the property is renamed.
                loyaltyMessageLabel.SetBinding(Label.TextProperty, nameof(LoyaltyResultMessage.Message));

                var loyaltyCaptionLabel = new Label
                {
                    StyleId = "LoyaltyCaptionLabel",
                    LineBreakMode = LineBreakMode.WordWrap
                };
                loyaltyCaptionLabel.SetDynamicResource(VisualElement.StyleProperty, "smallTextStyle");
                loyaltyCaptionLabel.SetBinding(Label.TextProperty, nameof(LoyaltyResultMessage.Caption));

                var root = new VerticalStackLayout();
                // The order of adding places the message above the caption.
                root.Children.Add(loyaltyMessageLabel);
                root.Children.Add(loyaltyCaptionLabel);
                return root;
            }
        }
    }
}
