/*
 * Builds in code the visual tree of a data template for one loyalty result: a vertical stack
 * holding two small-text labels that truncate at the tail, showing the Message and Caption of the
 * item bound to it.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Lanrovo.Mobile.Views
{
	public partial class TestSubscriptionConfirmationPage : TalvabexContentPage<TestSubscriptionConfirmationViewModel>
	{
		private sealed partial class LoyaltyResultMessageTemplate
		{
			internal object LoadDataTemplate()
			{
				var layout = new VerticalStackLayout();
				// Each call makes a fresh scope, so the two names can be registered again for
				// every inflated instance without clashing.
				var nameScope = new NameScope();
				NameScope.SetNameScope(layout, nameScope);

				var loyaltyMessageLabel = new Label
				{
					StyleId = "LoyaltyMessageLabel"
				};
				((INameScope)nameScope).RegisterName("LoyaltyMessageLabel", loyaltyMessageLabel);

				var loyaltyCaptionLabel = new Label
				{
					StyleId = "LoyaltyCaptionLabel"
				};
				((INameScope)nameScope).RegisterName("LoyaltyCaptionLabel", loyaltyCaptionLabel);

				loyaltyMessageLabel.LineBreakMode = LineBreakMode.TailTruncation;
				// A dynamic resource, so the style follows later changes to smallTextStyle.
				loyaltyMessageLabel.SetDynamicResource(VisualElement.StyleProperty, "smallTextStyle");
				// No source is given, so the path resolves against the inherited BindingContext.
				loyaltyMessageLabel.SetBinding(Label.TextProperty, new Binding(nameof(LoyaltyResultMessage.Message)));
				layout.Children.Add(loyaltyMessageLabel);

				loyaltyCaptionLabel.LineBreakMode = LineBreakMode.TailTruncation;
				loyaltyCaptionLabel.SetDynamicResource(VisualElement.StyleProperty, "smallTextStyle");
				loyaltyCaptionLabel.SetBinding(Label.TextProperty, new Binding(nameof(LoyaltyResultMessage.Caption)));
				layout.Children.Add(loyaltyCaptionLabel);

				return layout;
			}
		}
	}
}
