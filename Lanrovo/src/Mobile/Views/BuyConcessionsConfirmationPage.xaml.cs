/*
 * Builds, in code, a scrolling confirmation screen for a concessions purchase, taking every text,
 * visibility flag and command from string-path bindings against the page's binding context. Three
 * stacked panels (a load error with retry, an empty sign-in slot, and the confirmation details)
 * each show or hide through their own boolean property. So which panel appears is decided entirely
 * by the bound object, not by this page.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<BuyConcessionsConfirmationViewModel>
{
    public BuyConcessionsConfirmationPage()
    {
        InitializeComponent();        
        // BuildContent runs after InitializeComponent, so the Content it assigns last replaces
        // anything set earlier and is what the page shows.
        BuildContent();
    }

    private void BuildContent()
    {
        this.SetBinding(TitleProperty, "Title");

        // Load error
        var loadErrorHeaderLabel = new Label();
        loadErrorHeaderLabel.SetBinding(Label.TextProperty, "PurchaseLoadErrorHeader");

        var loadErrorDescriptionLabel = new Label();
        loadErrorDescriptionLabel.SetBinding(Label.TextProperty, "PurchaseLoadErrorDescription");

        var retryButton = new Button();
        retryButton.SetBinding(Button.CommandProperty, "RetryLoadConfirmationCommand");
        // Retry sends the current ConfirmationId as its parameter, so the command is told which
        // confirmation to reload.
        retryButton.SetBinding(Button.CommandParameterProperty, "ConfirmationId");

        var loadErrorLayout = new VerticalStackLayout
        {
            Children = { loadErrorHeaderLabel, loadErrorDescriptionLabel, retryButton }
        };
        // Visibility is bound on the whole panel, so hiding it also hides both labels and the
        // retry button.
        loadErrorLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowLoadErrorLayout");

        // Sign in
        var signInLayout = new VerticalStackLayout();
        // This panel has no children here; it only holds a visibility-switched place in the stack.
        signInLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowSignInLayout");

        // Confirmation
        var confirmationHeaderLabel = new Label();
        confirmationHeaderLabel.SetBinding(Label.TextProperty, "ConfirmationHeader");

        var qrCodeDirectionsLabel = new Label();
        // Paths starting with ConcessionsConfirmationViewModel go through a nested object on the
        // binding context; while that object is null these bindings just show default values.
        qrCodeDirectionsLabel.SetBinding(Label.TextProperty, "ConcessionsConfirmationViewModel.QrCodeDirections");

        var orderNumberCaptionLabel = new Label();
        // The caption has no text binding; it shares HasOrderNumber with the number label so both
        // appear and vanish together.
        orderNumberCaptionLabel.SetBinding(VisualElement.IsVisibleProperty, "ConcessionsConfirmationViewModel.HasOrderNumber");

        var orderNumberLabel = new Label();
        orderNumberLabel.SetBinding(VisualElement.IsVisibleProperty, "ConcessionsConfirmationViewModel.HasOrderNumber");
        orderNumberLabel.SetBinding(Label.TextProperty, "ConcessionsConfirmationViewModel.OrderNumber");

        var qrCodeTap = new TapGestureRecognizer();
        qrCodeTap.SetBinding(TapGestureRecognizer.CommandProperty, "QRCodeSelectedCommand");
        // A tap anywhere on qrCodeLayout passes ConfirmationId to QRCodeSelectedCommand.
        qrCodeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ConfirmationId");

        var confirmationIdCaptionLabel = new Label();
        confirmationIdCaptionLabel.SetBinding(Label.TextProperty, "ConfirmationIdCaption");

        var qrCodeLayout = new VerticalStackLayout
        {
            Children = { confirmationIdCaptionLabel }
        };
        qrCodeLayout.GestureRecognizers.Add(qrCodeTap);

        var addToWalletButton = new Button();
        addToWalletButton.SetBinding(Button.CommandProperty, "AddToWalletCommand");

        var bulletinView = new ContentView();
        bulletinView.SetBinding(VisualElement.IsVisibleProperty, "ShowSIATBulletin");
        // Binding BindingContext points this view, and whatever it holds, at the SIATBulletin
        // object rather than the page's context.
        bulletinView.SetBinding(BindingContextProperty, "SIATBulletin");

        var movieImage = new Image();
        movieImage.SetBinding(Image.SourceProperty, "ConcessionsConfirmationViewModel.MovieImageUrl");

        var showtimeLabel = new Label();
        showtimeLabel.SetBinding(Label.TextProperty, "ConcessionsConfirmationViewModel.ShowtimeString");

        var theaterNameTap = new TapGestureRecognizer();
        // The theater name and the city/state label each get their own recognizer, both bound to
        // ShowMapCommand with no parameter, so tapping either one fires the same command.
        theaterNameTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowMapCommand");

        var theaterNameLabel = new Label();
        theaterNameLabel.GestureRecognizers.Add(theaterNameTap);
        theaterNameLabel.SetBinding(Label.TextProperty, "TheaterViewModel.Theater.Name");

        var cityStateTap = new TapGestureRecognizer();
        cityStateTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowMapCommand");

        var cityStateLabel = new Label();
        cityStateLabel.GestureRecognizers.Add(cityStateTap);
        cityStateLabel.SetBinding(Label.TextProperty, "TheaterViewModel.CityState");

        var concessionCaptionLabel = new Label();
        concessionCaptionLabel.SetBinding(Label.TextProperty, "ConcessionsConfirmationViewModel.ConcessionCaption");

        var concessionItemsView = new CollectionView();
        // No ItemTemplate is set, so each concession item is shown with the control's default
        // presentation.
        concessionItemsView.SetBinding(ItemsView.ItemsSourceProperty, "ConcessionsConfirmationViewModel.AdjustedConcessionItems");

        var fulfillmentMessageLabel = new Label();
        fulfillmentMessageLabel.SetBinding(Label.TextProperty, "ConcessionsConfirmationViewModel.FulfillmentMessage");

        var instructionHeaderLabel = new Label();
        instructionHeaderLabel.SetBinding(Label.TextProperty, "ConcessionsConfirmationViewModel.Confirmation.ConcessionInstructionHeader");

        var instructionsLayout = new VerticalStackLayout
        {
            Children = { instructionHeaderLabel }
        };
        // The instructions header shows only when both ShowConcessionsInstructions and the
        // enclosing ShowConfirmationLayout are true.
        instructionsLayout.SetBinding(VisualElement.IsVisibleProperty, "ConcessionsConfirmationViewModel.ShowConcessionsInstructions");

        var confirmationLayout = new VerticalStackLayout
        {
            Children =
            {
                confirmationHeaderLabel,
                qrCodeDirectionsLabel,
                orderNumberCaptionLabel,
                orderNumberLabel,
                qrCodeLayout,
                addToWalletButton,
                bulletinView,
                movieImage,
                showtimeLabel,
                theaterNameLabel,
                cityStateLabel,
                concessionCaptionLabel,
                concessionItemsView,
                fulfillmentMessageLabel,
                instructionsLayout
            }
        };
        // The order of this child list is the top-to-bottom order on screen.
        confirmationLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowConfirmationLayout");

        // The three panels stack inside one ScrollView, and nothing here makes their visibility
        // flags exclusive, so more than one can show at once.
        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Children = { loadErrorLayout, signInLayout, confirmationLayout }
            }
        };
    }
}
