/*
 * Checkout logic for the ticket confirmation page. The constructor binds the discount section, the
 * joined discount text and the price to the view model. OnAppearing registers the named buttons
 * and links and sets up the input and validation lists. Pay checks the buyer fields, then on a
 * background task records analytics, prepares the view model and sends either a concession
 * purchase or a plain purchase. Each callback then opens validation, an external path or a result
 * page. Leaving the page hides any validation messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.ViewModels;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using System.Threading.Tasks;

using Microsoft.Maui.ApplicationModel;

using OcelotType = Lanrovo.Mobile.OcelotApi.Type;
using LanrovoPage = Component.Page.Page;

using ChildType = Lanrovo.Mobile.OcelotApi.Rpc.Product.Pricing.Receipt.ChildType;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
    public BuyTicketsConfirmationPage()
    {
        InitializeComponent();
        // The whole discount section's visibility follows DiscountItems through
        // CountToBoolConverter.
        DiscountStackLayout.SetBinding(IsVisibleProperty, new Binding(nameof(BuyTicketsConfirmationViewModel.DiscountItems), converter: new CountToBoolConverter()));
        // The formatted discount items and TotalConcessionsPrice are combined by
        // ConcessionItemsToJoinedString, which receives " | " as its converter parameter.
        FormattedDiscountItems.SetBinding(Label.TextProperty, new MultiBinding()
        {
            Bindings = new List<BindingBase>
            {
                new Binding(nameof(BuyTicketsConfirmationViewModel.DiscountItems), converter: new ItemsToFormmattedLineItemsConverter()),
                new Binding(nameof(BuyTicketsConfirmationViewModel.TotalConcessionsPrice))
            },
            Converter = (IMultiValueConverter)(new ConcessionItemsToJoinedString()),
            ConverterParameter = " | "
        });
        // The label's visibility follows TotalDiscount, separately from the section's
        // DiscountItems-based visibility.
        FormattedDiscountItems.SetBinding(Label.IsVisibleProperty, new Binding(nameof(BuyTicketsConfirmationViewModel.TotalDiscount), converter: new DiscountIntToBoolConverter()));

        Price.SetBinding(Label.TextProperty, new Binding(nameof(BuyTicketsConfirmationViewModel.Price)));
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The flag makes exactly one appearance skip setup, and it is cleared so the next
        // appearance runs in full.
        if (IgnoreNextOnApearingCall)
        {
            IgnoreNextOnApearingCall = false;
            return;
        }
        PageLayout.AllUI();
        // The button is hidden first so it stays hidden when no best-seat data is stored.
        BestSeatButton.IsVisible = false;
        RegisterComponentByName("button:payment", Pay);
        RegisterComponentByName("button:concession-redirect", ConcessionsRedirect);
        if (GlobalStorage.BestSeats.Data != null)
        {
            BestSeatButton.IsVisible = GlobalStorage.BestSeats.Data.IsBestSeat;
        }
        RegisterComponentByName("button:best-seat", BestSeatButton);
        RegisterComponentByName("link:term-and-condition", FetchTerms);
        // Both lists are created from factories that return the three buyer fields and their
        // matching validators in the same order.
        InputsLets = new(() => new List<IInput>
        {
            FirstNameInput,
            LastNameInput,
            PhoneInput,
        });
        ValidationLets = new(() => new List<IValidation>
        {
            FirstNameValidation,
            LastNameValidation,
            PhoneValidation
        });
        ClearMemory = false;
    }

    /// <summary>
    /// A silent reload hides the best-seat button and resets ClearMemory without registering
    /// components again.
    /// </summary>
    protected override Task SilentlyReload()
    {
        ClearMemory = false;
        BestSeatButton.IsVisible = false;
        return Task.CompletedTask;
    }

    void Pay()
    {
        // Validation runs before the background task starts, so a failed check sends no analytics
        // and no request.
        if (!ValidateInputs())
        {
            return;
        }
        // From here on the work runs on a thread-pool task, including the purchase calls and their
        // callbacks.
        Task.Run(() => {
            CreateAnalyticsJoinViewModel();
            AnalyticsViewModel.AddProperty("total_value", this.ViewModel.DecimalTotal);
            AnalyticsViewModel.AddProperty("product_name", this.ViewModel.ProductName);

            // The confirm_payment event is counted only for purchases that are not free.
            if (!this.ViewModel.IsFree)
            {
                AnalyticsViewModel.EventAccumulation.AddOrIncrement("confirm_payment");
            }
            CleanTicketsCount();
            DisplayActivityIndicator();
            if (!this.ViewModel.IsValidationFree)
            {
                this.ViewModel.SetAccountForLaterValidation();
            }
            if (this.ViewModel.IsFree)
            {
                this.ViewModel.SetNameForFree();
            }
            // The concession request is used only when concessions are both wanted and present;
            // otherwise control falls through to SendBuyRequest.
            if (ViewModel.ShouldIncludeConcessions && ViewModel.HasConcessionItems)
            {
                this.ViewModel.SendBuyWithConcessionsRequest((confirmation) =>
                {
                    // A null confirmation returns before any navigation.
                    if (confirmation == null)
                    {
                        return;
                    }
                    HideActivityIndicator();
                    if (confirmation.IsValidation)
                    {
                        UiNavigation.PushForValidation(this.ViewModel.MovieVersionSessionKey);
                        return;
                    }
                    if (confirmation.OrderDetails != null && confirmation.OrderDetails.TemporaryUrl?.StartsWith("lanrovoext://") == true)
                    {
                        string[] folder = confirmation.OrderDetails.TemporaryUrl.Split("lanrovoext://");
                        UiNavigation.PopupAPath(folder[1]);
                        return;
                    }
                    PushResultPageForConcessions(confirmation);
                });
                return;
            }
            this.ViewModel.SendBuyRequest((data) =>
            {
                PushResultPage(data);
            });
        });
    }

    private bool ValidateInputs()
    {
        // The fields are checked only for buyers who are unregistered and whose purchase is not
        // validation-free. The order is first name, last name, then phone, and the check stops at
        // the first blank field, leaving the later messages as they were.
        if (!ViewModel.IsRegistered && !ViewModel.IsValidationFree)
        {
            if (string.IsNullOrWhiteSpace(FirstNameInput.Value))
            {
                FirstNameValidation.MessageLabel.Text = FirstNameValidation.Message;
                FirstNameValidation.IsVisible = true;
                return false;
            }
            FirstNameValidation.IsVisible = false;
            if (string.IsNullOrWhiteSpace(LastNameInput.Value))
            {
                LastNameValidation.MessageLabel.Text = LastNameValidation.Message;
                LastNameValidation.IsVisible = true;
                return false;
            }
            LastNameValidation.IsVisible = false;

            // Phone Validation
            if (string.IsNullOrWhiteSpace(PhoneInput.Value))
            {
                PhoneValidation.MessageLabel.Text = PhoneValidation.Message;
                PhoneValidation.IsVisible = true;
                return false;
            }

            PhoneValidation.IsVisible = false;

        }

        return true;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // All three messages are hidden so errors from an earlier attempt are not shown when the
        // page returns.
        FirstNameValidation.IsVisible = false;
        LastNameValidation.IsVisible = false;
        PhoneValidation.IsVisible = false;
    }

    void PushResultPageForConcessions(CheckoutConfirmation confirmation)
    {
        // Only seats with a nonzero BasePrice are counted; for example, three seats with one
        // priced 0 give 2 tickets.
        int tickets = 0;
        foreach (var seat in ViewModel.SelectedSeats)
        {
            if (seat.BasePrice == 0)
            {
                continue;
            }
            tickets++;
        }

        double totalForMovie = 0;
        if (confirmation.OrderDetails?.LineItems != null && confirmation.OrderDetails.LineItems.Any())
        {
            // This sums the line items whose Type is present and is not "concession" in any letter
            // case; items with a null Type are left out. If there are no line items, the total
            // stays 0.
            totalForMovie = confirmation.OrderDetails.LineItems.Where(x => x.Type != null && x.Type.ToLower() != "concession").Sum(x => x.TotalSum);
        }

        UIResultViewModel uiResult = new(tickets, totalForMovie, ViewModel.ProductName, ChildType.Creative, this);
        uiResult.GoToHistory += OnGoToHistory;
        uiResult.IncludeConcesssions = ViewModel.ShouldIncludeConcessions;
        AnalyticsJoinViewModel analytics = AnalyticsViewModel;
        analytics.UITemplateFormattingStringBuilder = new Component.UITemplate.FSB();
        uiResult.AnalyticsJoinViewModel = analytics;
        string barcode;
        // The TP barcode image is used when it has a value; otherwise the base barcode image is
        // used.
        if (string.IsNullOrEmpty(confirmation.TPBarcodeImage))
        {
            barcode = confirmation.BaseBarcodeImage;
        }
        else
        {
            barcode = confirmation.TPBarcodeImage;
        }
        UiNavigation.PushAsyncSimple(new BuyTicketsResultPage(ViewModel.TicketProvider, uiResult, barcode, OcelotType.TransactionModel.Pos, ViewModel.SelectedSeats, ViewModel.HousePrice)
        {
            Title = ProductName,
            BackgroundImageSource = BackgroundImageSource,
            FormatStringForAction = this.FormatStringForAction
        });
    }

    void PushResultPage(NotNullData<TheaterProductValidation> data)
    {
        // A null result ends the flow without pushing a page.
        if (data == null)
        {
            return;
        }
        PushAsync pusher = ViewModel.PushResultPage(data);
        if (pusher.FormattedShareDescription != null)
        {
            // This registers a default resolver for "{total}" at position 1. The resolver passes
            // its first input as a string to settings.GetDecimalPrice and yields null when
            // settings cannot be read.
            pusher.FormattedShareDescription.SetDefaultInsert(1, "{total}", (input) =>
            {
                if (!this.ViewModel.DataService.TryGetSettings(out Settings settings))
                {
                    return null;
                }
                return settings.GetDecimalPrice(input[0] as string);
            });
        }
        pusher.Push((viewModel, producedUI) =>
        {
            // The result view model always receives the analytics transactions, but it receives
            // event accumulation only when that source is not empty.
            viewModel.AddTransactions(AnalyticsViewModel.GetTransactionSource());
            if (!AnalyticsViewModel.GetEventAccumulationSource().IsEmpty)
            {
                viewModel.AddEventAccumulation(AnalyticsViewModel.GetEventAccumulationSource());
            }
        });
    }
}
