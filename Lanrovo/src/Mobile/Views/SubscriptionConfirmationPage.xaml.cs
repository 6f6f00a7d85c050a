/*
 * Builds a subscription confirmation page in code: a scrolling stack bound to the view model, with
 * sign-up-only sections, and payment and loyalty lists drawn through bindable-layout templates.
 */
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.Views
{
    public partial class SubscriptionConfirmationPage : TalvabexContentPage<SubscriptionConfirmationViewModel>
    {
        /// <summary>
        /// Builds the layout in code; children are added in display order.
        /// </summary>
        private void InitializeComponent()
        {
            mainScroll = new FixedScrollview();
            mainStack = new VerticalStackLayout();
            SignedOutUserTemplate = new SignedOutUserSubscriptionTemplate();
            welcomeStack = new VerticalStackLayout();
            paymentStack = new VerticalStackLayout();
            LoyaltyMessagesStack = new VerticalStackLayout();
            TotalMessageLabel = new Label();
            LoyaltyMessagesRepeater = new VerticalStackLayout();
            MFAEnablePanel = new MFAEnableCardView();

            this.SetBinding(Page.TitleProperty, new Binding("Title"));

            mainScroll.SetValue(ScrollView.OrientationProperty, ScrollOrientation.Vertical);
            mainScroll.SetAppTheme<object>(ScrollView.BackgroundColorProperty, FindStaticResource("cardBackgroundColor_1"), FindStaticResource("cardBackgroundColor_2"));

            mainStack.SetValue(View.MarginProperty, new Thickness(20, 0, 20, 0));
            mainStack.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Fill);

            mainStack.Add(SignedOutUserTemplate);

            welcomeStack.SetValue(View.MarginProperty, new Thickness(0, 30, 0, 0));
            welcomeStack.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "LaunchedFromSignUp" });

            var welcomeTitleLabel = new Label
            {
                Style = (Style)FindStaticResource("tl_BodyTextBoldStyle"),
            };
            welcomeTitleLabel.SetBinding(Label.TextProperty, "WelcomeTitle");
            welcomeStack.Add(welcomeTitleLabel);

            var welcomeDescriptionLabel = new Label
            {
                Style = (Style)FindStaticResource("smallTextStyle"),
            };
            welcomeDescriptionLabel.SetBinding(Label.TextProperty, "WelcomeDescription");
            welcomeStack.Add(welcomeDescriptionLabel);

            mainStack.Add(welcomeStack);

            Border membershipBorder = new Border();
            membershipBorder.SetValue(View.MarginProperty, new Thickness(0, 20, 0, 0));
            membershipBorder.SetValue(Border.PaddingProperty, new Thickness(10));
            membershipBorder.SetAppTheme<object>(Border.BackgroundColorProperty, FindStaticResource("cardBackgroundColor_1"), FindStaticResource("cardBackgroundColor_2"));
            membershipBorder.Shadow = new Microsoft.Maui.Controls.Shadow
            {
                Brush = Brush.Black,
                Offset = new Point(6, 6),
                Radius = 6,
                Opacity = 0.3f
            };

            var membershipGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star)),
                ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(new GridLength(60)), new ColumnDefinition(new GridLength(20, GridUnitType.Star)), new ColumnDefinition(GridLength.Star)),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };

            var membershipImage = new Image
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(membershipImage, 0);
            Grid.SetColumn(membershipImage, 0);
            Grid.SetRowSpan(membershipImage, 2);
            membershipImage.SetAppTheme<object>(Image.SourceProperty, FindStaticResource("historyMovieClub_1"), FindStaticResource("historyMovieClub_2"));
            membershipGrid.Add(membershipImage);

            var membershipLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("smallTextStyle")
            };
            Grid.SetRow(membershipLabel, 0);
            Grid.SetColumn(membershipLabel, 1);
            membershipLabel.SetBinding(Label.TextProperty, "MembershipLabel");
            membershipGrid.Add(membershipLabel);

            var membershipDescriptionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("smallTextStyle")
            };
            Grid.SetRow(membershipDescriptionLabel, 1);
            Grid.SetColumn(membershipDescriptionLabel, 1);
            membershipDescriptionLabel.SetBinding(Label.TextProperty, "SubscriptionConfirmation.MembershipDescription");
            membershipGrid.Add(membershipDescriptionLabel);

            membershipBorder.Content = membershipGrid;
            mainStack.Add(membershipBorder);

            var summaryGrid = new Grid
            {
                Margin = new Thickness(0, 30, 0, 0),
                ColumnSpacing = 5,
                HorizontalOptions = LayoutOptions.Fill,
                ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(new GridLength(75, GridUnitType.Star)), new ColumnDefinition(new GridLength(25, GridUnitType.Star))),
                RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto)),
                RowSpacing = 10
            };

            var summaryHeaderLabel = new Label
            {
                Style = (Style)FindStaticResource("tl_DescriptionHeader16Style"),
                Text = "Purchase Summary"
            };
            Grid.SetRow(summaryHeaderLabel, 0);
            Grid.SetColumn(summaryHeaderLabel, 0);
            Grid.SetColumnSpan(summaryHeaderLabel, 2);
            summaryGrid.Add(summaryHeaderLabel);

            var summaryMembershipLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_RewardDescTextStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(summaryMembershipLabel, 1);
            Grid.SetColumn(summaryMembershipLabel, 0);
            summaryMembershipLabel.SetBinding(Label.TextProperty, "MembershipLabel");
            summaryGrid.Add(summaryMembershipLabel);

            var membershipPriceLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)FindStaticResource("tl_RewardDescTextStyle")
            };
            Grid.SetRow(membershipPriceLabel, 1);
            Grid.SetColumn(membershipPriceLabel, 1);
            membershipPriceLabel.SetBinding(Label.TextProperty, "MembershipPriceString");
            summaryGrid.Add(membershipPriceLabel);

            var priceSeparator = new SeparatorLine
            {
                Margin = new Thickness(0, 20, 0, 0)
            };
            Grid.SetRow(priceSeparator, 2);
            Grid.SetColumn(priceSeparator, 0);
            Grid.SetColumnSpan(priceSeparator, 2);
            summaryGrid.Add(priceSeparator);

            var taxGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(new RowDefinition(new GridLength(35))),
                ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto)),
                HorizontalOptions = LayoutOptions.Fill,
                ColumnSpacing = 5
            };
            taxGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "ShowTax" });
            Grid.SetRow(taxGrid, 3);
            Grid.SetColumn(taxGrid, 0);

            var taxInfoTap = new TapGestureRecognizer();
            taxInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TaxInfoCommand"));
            taxGrid.GestureRecognizers.Add(taxInfoTap);

            var taxLabel = new Label
            {
                Style = (Style)FindStaticResource("tl_DescriptionHeader16Style"),
                Text = "Tax",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(taxLabel, 0);
            Grid.SetRow(taxLabel, 0);
            taxGrid.Add(taxLabel);

            var taxHelpImage = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20
            };
            Grid.SetColumn(taxHelpImage, 1);
            Grid.SetRow(taxHelpImage, 0);
            taxHelpImage.SetAppTheme<object>(Image.SourceProperty, FindStaticResource("helpIcon_1"), FindStaticResource("helpIcon_2"));
            taxGrid.Add(taxHelpImage);

            summaryGrid.Add(taxGrid);

            var taxAmountLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindStaticResource("tl_RewardDescTextStyle")
            };
            taxAmountLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "ShowTax" });
            Grid.SetRow(taxAmountLabel, 3);
            Grid.SetColumn(taxAmountLabel, 1);
            taxAmountLabel.SetBinding(Label.TextProperty, "TaxAmount");
            summaryGrid.Add(taxAmountLabel);

            var totalLabel = new Label
            {
                Style = (Style)FindStaticResource("tl_DescriptionHeader16Style"),
                Text = "Total",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(totalLabel, 4);
            Grid.SetColumn(totalLabel, 0);
            summaryGrid.Add(totalLabel);

            var totalAmountLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)FindStaticResource("tl_RewardDescTextStyle")
            };
            Grid.SetRow(totalAmountLabel, 4);
            Grid.SetColumn(totalAmountLabel, 1);
            totalAmountLabel.SetBinding(Label.TextProperty, "PurchaseAmountString");
            summaryGrid.Add(totalAmountLabel);

            var totalSeparator = new SeparatorLine
            {
                Margin = new Thickness(0, 20, 0, 0)
            };
            Grid.SetRow(totalSeparator, 5);
            Grid.SetColumn(totalSeparator, 0);
            Grid.SetColumnSpan(totalSeparator, 2);
            summaryGrid.Add(totalSeparator);

            mainStack.Add(summaryGrid);

            var paymentsHeaderStack = new VerticalStackLayout
            {
                HorizontalOptions = LayoutOptions.Fill
            };

            paymentsHeaderStack.Add(new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_DescriptionHeader16Style"),
                Text = "Payments"
            });

            var purchaseDateLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_MediumBodyTextStyle")
            };
            purchaseDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "IsInitialized" });
            purchaseDateLabel.SetBinding(Label.TextProperty, "PurchaseDateString");
            paymentsHeaderStack.Add(purchaseDateLabel);

            mainStack.Add(paymentsHeaderStack);

            paymentStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SubscriptionConfirmation.Payments"));
#pragma warning disable Maui0005 // Set the ItemTemplate for the MauiControls.BindableLayout
            paymentStack.SetValue(StackBase.SpacingProperty, 14d);
            paymentStack.SetValue(BindableLayout.ItemTemplateProperty, new DataTemplate(() => {

                    var nameLabel = new Label
                    {
                        Style = (Style)FindStaticResource("tl_DescriptionHeader16Style"),
                    };
                    nameLabel.SetBinding(Label.TextProperty, "Name");

                    var cardNumberLabel = new Label
                    {
                        Style = (Style)FindStaticResource("smallTextStyle"),
                    };
                    cardNumberLabel.SetBinding(Label.TextProperty, "CardNumber");

                    var cardTypeLabel = new Label
                    {
                        Style = (Style)FindStaticResource("smallTextStyle"),
                    };
                    cardTypeLabel.SetBinding(Label.TextProperty, "CardType");

                    return new VerticalStackLayout
                    {

                        Children =
                        {
                            nameLabel,

                            cardNumberLabel,

                            cardTypeLabel

                        }
                    };

                }));
#pragma warning restore Maui0005 // Set the ItemTemplate for the MauiControls.BindableLayout

            mainStack.Add(paymentStack);

            mainStack.Add(new SeparatorLine
            { Margin = new Thickness(0, 20, 0, 0) });

            var recurringPaymentStack = new VerticalStackLayout();
            recurringPaymentStack.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "LaunchedFromSignUp" });
            recurringPaymentStack.SetValue(StackBase.SpacingProperty, 0d);

            recurringPaymentStack.Add(new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_DescriptionHeader16Style"),
                Text = "Recurring Payment"
            });

            var recurringPaymentMessageLabel = new Label
            {
                Margin = new Thickness(0, 8, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)FindStaticResource("tl_MediumBodyTextStyle"),
            };
            recurringPaymentMessageLabel.SetBinding(Label.TextProperty, "RecurringPaymentMessage");
            recurringPaymentStack.Add(recurringPaymentMessageLabel);

            mainStack.Add(recurringPaymentStack);

            //LoyaltyConfirmation SECTION:

            Border LoyaltyMessagesBoarder = new Border();

            LoyaltyMessagesBoarder.SetValue(Border.PaddingProperty, new Thickness(20));
            LoyaltyMessagesBoarder.SetValue(View.MarginProperty, new Thickness(0, 30, 0, 20));

            LoyaltyMessagesBoarder.SetAppTheme<object>(Border.BackgroundColorProperty, FindStaticResource("cardBackgroundColor_1"), FindStaticResource("cardBackgroundColor_2"));

            LoyaltyMessagesBoarder.SetBinding(Border.IsVisibleProperty, new Binding { Path = "ShowConnectionsLayout" });
            LoyaltyMessagesBoarder.StrokeShape = new RoundRectangle
            {
                CornerRadius = 4
            };
            LoyaltyMessagesBoarder.Shadow = new Microsoft.Maui.Controls.Shadow
            {
                Brush = Brush.Black,
                Offset = new Point(6, 6),
                Radius = 6,
                Opacity = 0.3f
            };

            LoyaltyMessagesStack.SetValue(StackBase.SpacingProperty, 0d);

            var rewardsImage = new Image();
            rewardsImage.SetAppTheme<object>(Image.SourceProperty, FindStaticResource("movieRewardsImage_1"), FindStaticResource("movieRewardsImage_2"));

            TotalMessageLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
            TotalMessageLabel.Style = (Style)FindStaticResource("smallBoldTextStyle");

            TotalMessageLabel.SetBinding(Label.TextProperty, new Binding("SubscriptionConfirmation.LoyaltyConfirmation.TotalMessage"));

            TotalMessageLabel.SetValue(Label.VerticalOptionsProperty, LayoutOptions.Center);

            LoyaltyMessagesStack.Add(new HorizontalStackLayout
            {
                Children =
                {
                    rewardsImage,
                    TotalMessageLabel
                }
            });

            LoyaltyMessagesRepeater.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SubscriptionConfirmation.LoyaltyConfirmation.LoyaltyResultMessages"));
            LoyaltyMessagesRepeater.SetValue(StackBase.SpacingProperty, 0d);
#pragma warning disable Maui0005 // Set the ItemTemplate for the MauiControls.BindableLayout
            LoyaltyMessagesRepeater.SetValue(BindableLayout.ItemTemplateProperty, new DataTemplate(() =>
            {
                var Icon = new Image
                {
                    Source = LanrovoAppIcons.ic_membership.Source,
                };

                Icon.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Fill);

                var nameLabel = new Label
                {
                    Style = (Style)FindStaticResource("smallBoldTextStyle"),

                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var view = new VerticalStackLayout
                {
                    Children =
                        {
                            new HorizontalStackLayout
                            {
                                Children =
                                {
                                   Icon,
                                   nameLabel
                                }
                            }
                        }
                };
                return view;
            }));
#pragma warning restore Maui0005 // Set the ItemTemplate for the MauiControls.BindableLayout
            LoyaltyMessagesStack.Add(LoyaltyMessagesRepeater);

            LoyaltyMessagesBoarder.SetValue(Border.ContentProperty, LoyaltyMessagesStack);


            mainStack.Add(LoyaltyMessagesBoarder);

            mainStack.Add(MFAEnablePanel);

            mainScroll.Content = mainStack;
            Content = mainScroll;
        }

        /// <summary>
        /// Every style, image and theme-color key used while building the layout goes through here,
        /// so each key must be defined by the time InitializeComponent runs.
        /// </summary>
        object FindStaticResource(string key)
        {
            // Page resources win over application resources; a key in neither throws, as the
            // dictionary indexer does.
            return Resources.TryGetValue(key, out var value) ? value : Application.Current!.Resources[key];
        }
    }
}
