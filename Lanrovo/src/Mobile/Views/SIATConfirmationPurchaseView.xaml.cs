/*
 * Builds the order confirmation card in code: a shadowed border stacking date, food items, tax,
 * delivery fee, total, coupons, savings and payments, each list filled through its template
 * loader.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.Views;

public partial class SIATConfirmationPurchaseView : TalvabexContentView
{
	/// <summary>
	/// Builds the confirmation card in code, and binds both Total rows to the same purchase amount
	/// string.
	/// </summary>
	private void InitializeComponent()
	{
		INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
		NameScope.SetNameScope(this, nameScope);

		this.SetAppTheme<object>(VisualElement.BackgroundColorProperty, LookupResource("backgroundColor_1"), LookupResource("backgroundColor_2"));

		var border = new Border
		{
			Shadow = new Shadow
			{
				Brush = Brush.Black,
				Offset = new Point(6, 6),
				Radius = 6f,
				Opacity = 0.3f
			}
		};

		var content = new VerticalStackLayout
		{
			Spacing = 0,
			Margin = new Thickness(20)
		};

		var headerDateLabel = new Label
		{
			Margin = new Thickness(0, 15, 0, 15),
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("sectionHeaderStyle") as Style,
			VerticalTextAlignment = TextAlignment.Start
		};
		headerDateLabel.SetBinding(Label.TextProperty, "PurchaseHeaderDateString");
		content.Add(headerDateLabel);
		content.Add(new SeparatorLine());

		content.Add(new Label
		{
			Margin = new Thickness(0, 15, 0, 15),
			Style = LookupResource("tl_HeaderStyle") as Style,
			Text = "Food & Drink Order"
		});

		ConcessionItemsRepeater = new VerticalStackLayout { Spacing = 5 };
		nameScope.RegisterName("ConcessionItemsRepeater", ConcessionItemsRepeater);
		ConcessionItemsRepeater.StyleId = "ConcessionItemsRepeater";
		ConcessionItemsRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "ConfirmationViewModel.OriginalConcessionItems");
		var concessionItemTemplate = new DataTemplate();
		concessionItemTemplate.LoadTemplate = new ConcessionItemTemplateLoader
		{
			root = this,
			parentValues = new object[] { concessionItemTemplate, ConcessionItemsRepeater, content, border, this }
		}.LoadDataTemplate;
		BindableLayout.SetItemTemplate(ConcessionItemsRepeater, concessionItemTemplate);
		content.Add(ConcessionItemsRepeater);

		content.Add(new SeparatorLine { Margin = new Thickness(0, 20, 0, 20) });

		var taxGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			},
			ColumnSpacing = 0,
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto)
			},
			RowSpacing = 0
		};
		taxGrid.Add(new Label
		{
			Style = LookupResource("tl_DescriptionHeader16Style") as Style,
			Text = "Tax",
			VerticalTextAlignment = TextAlignment.Center
		}, 0, 0);
		var taxAmountLabel = new Label
		{
			Style = LookupResource("smallTextStyle") as Style,
			VerticalTextAlignment = TextAlignment.Center
		};
		taxAmountLabel.SetBinding(Label.TextProperty, "TaxAmountString");
		taxGrid.Add(taxAmountLabel, 1, 0);
		content.Add(taxGrid);

		content.Add(new SeparatorLine { Margin = new Thickness(0, 20, 0, 20) });

		var deliveryFeeGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			},
			ColumnSpacing = 0,
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			},
			RowSpacing = 0
		};
		deliveryFeeGrid.SetBinding(VisualElement.IsVisibleProperty, "ConfirmationViewModel.ShowConcessionsDeliveryFee");
		deliveryFeeGrid.Add(new Label
		{
			FontSize = 16,
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("tl_DescriptionHeader16Style") as Style,
			Text = "Concessions Delivery Fee"
		}, 0, 0);
		var deliveryFeeLabel = new Label
		{
			HorizontalOptions = LayoutOptions.End,
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("tl_Regular14Style") as Style
		};
		deliveryFeeLabel.SetBinding(Label.TextProperty, "ConfirmationViewModel.ConcessionsDeliveryFeeString");
		deliveryFeeGrid.Add(deliveryFeeLabel, 1, 0);
		var deliveryFeeSeparator = new SeparatorLine { Margin = new Thickness(0, 20, 0, 20) };
		Grid.SetColumnSpan(deliveryFeeSeparator, 2);
		deliveryFeeGrid.Add(deliveryFeeSeparator, 0, 1);
		content.Add(deliveryFeeGrid);

		var totalGrid = new Grid
		{
			ColumnSpacing = 0,
			RowSpacing = 0,
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		totalGrid.Add(new Label
		{
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("tl_HeaderStyle") as Style,
			Text = "Total"
		}, 0);
		var totalAmountLabel = new Label
		{
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("tl_HeaderStyle") as Style
		};
		totalAmountLabel.SetBinding(Label.TextProperty, "ConfirmationViewModel.PurchaseAmountString");
		totalGrid.Add(totalAmountLabel, 1);
		content.Add(totalGrid);

		content.Add(new SeparatorLine { Margin = new Thickness(0, 20, 0, 20) });

		var couponsSection = new VerticalStackLayout();
		couponsSection.SetBinding(VisualElement.IsVisibleProperty, "ShowCouponInfo");
		couponsSection.Add(new Label
		{
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("tl_HeaderEmphasizedStyle") as Style,
			Text = "Coupons"
		});
		var couponsRepeater = new VerticalStackLayout { Spacing = 0 };
		couponsRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "ConfirmationViewModel.Coupons");
		var couponTemplate = new DataTemplate();
		couponTemplate.LoadTemplate = new CouponTemplateLoader
		{
			root = this,
			parentValues = new object[] { couponTemplate, couponsRepeater, couponsSection, content, border, this }
		}.LoadDataTemplate;
		BindableLayout.SetItemTemplate(couponsRepeater, couponTemplate);
		couponsSection.Add(couponsRepeater);
		couponsSection.Add(new SeparatorLine { Margin = new Thickness(0, 20, 0, 0) });
		content.Add(couponsSection);

		var subscriptionSavingsSection = new VerticalStackLayout();
		subscriptionSavingsSection.SetBinding(VisualElement.IsVisibleProperty, "ConfirmationViewModel.ShowSubscriptionSavings");
		subscriptionSavingsSection.Add(new Label
		{
			Margin = new Thickness(0, 20, 0, 0),
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("tl_HeaderEmphasizedStyle") as Style,
			Text = "Movie Club Savings"
		});
		SubscriptionSavingsItemsRepeater = new VerticalStackLayout { Spacing = 5 };
		nameScope.RegisterName("SubscriptionSavingsItemsRepeater", SubscriptionSavingsItemsRepeater);
		SubscriptionSavingsItemsRepeater.StyleId = "SubscriptionSavingsItemsRepeater";
		SubscriptionSavingsItemsRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "ConfirmationViewModel.Confirmation.SubscriptionsSavings");
		var subscriptionSavingTemplate = new DataTemplate();
		subscriptionSavingTemplate.LoadTemplate = new SubscriptionSavingTemplateLoader
		{
			root = this,
			parentValues = new object[] { subscriptionSavingTemplate, SubscriptionSavingsItemsRepeater, subscriptionSavingsSection, content, border, this }
		}.LoadDataTemplate;
		BindableLayout.SetItemTemplate(SubscriptionSavingsItemsRepeater, subscriptionSavingTemplate);
		subscriptionSavingsSection.Add(SubscriptionSavingsItemsRepeater);
		subscriptionSavingsSection.Add(new SeparatorLine { Margin = new Thickness(0, 20, 0, 0) });
		content.Add(subscriptionSavingsSection);

		content.Add(new Label
		{
			Margin = new Thickness(0, 20, 0, 0),
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("tl_HeaderStyle") as Style,
			Text = "Payments"
		});

		var paymentsRepeater = new VerticalStackLayout
		{
			Margin = new Thickness(0, 10, 0, 20),
			Spacing = 20
		};
		paymentsRepeater.SetBinding(BindableLayout.ItemsSourceProperty, "ConfirmationViewModel.Confirmation.Payments");
		var paymentTemplate = new DataTemplate();
		paymentTemplate.LoadTemplate = new PaymentTemplateLoader
		{
			root = this,
			parentValues = new object[] { paymentTemplate, paymentsRepeater, content, border, this }
		}.LoadDataTemplate;
		BindableLayout.SetItemTemplate(paymentsRepeater, paymentTemplate);
		content.Add(paymentsRepeater);

		var paymentsTotalGrid = new Grid
		{
			ColumnSpacing = 0,
			RowSpacing = 0,
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		paymentsTotalGrid.Add(new Label
		{
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("smallBoldTextStyle") as Style,
			Text = "Total"
		}, 0);
		var paymentsTotalAmountLabel = new Label
		{
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = LookupResource("smallBoldTextStyle") as Style
		};
		paymentsTotalAmountLabel.SetBinding(Label.TextProperty, "ConfirmationViewModel.PurchaseAmountString");
		paymentsTotalGrid.Add(paymentsTotalAmountLabel, 1);
		content.Add(paymentsTotalGrid);

		border.Content = content;
		Content = border;
	}

	/// <summary>
	/// Looks up a resource on this view first, then application-wide; returns null if neither has
	/// the key, leaving that style or theme color unset.
	/// </summary>
	private object LookupResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;
		// Reached only when this view lacks the key.
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}
}
