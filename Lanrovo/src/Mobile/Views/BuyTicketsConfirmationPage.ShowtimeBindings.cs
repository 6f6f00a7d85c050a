/*
 * Connects the ticket-purchase confirmation page's named controls to its view model in code rather
 * than in markup. The constructor builds the visual tree, sets the model as the binding context,
 * and then attaches one binding per control property. These cover the movie image, titles, theater
 * details, tickets and seats, auditorium and concession pickup. Each path is a string resolved by
 * name at run time against the element's binding context. nameof only builds that text from
 * ConfirmationShowtimeViewModel members, so the paths follow any renames of those members.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
	public BuyTicketsConfirmationPage(BuyTicketsConfirmationViewModel model)
	{
		// InitializeComponent must run first, because it creates the named controls that the
		// SetBinding calls below attach to.
		InitializeComponent();

		// Child elements inherit this context, so every binding below reads its values from the
		// model passed in.
		BindingContext = model;

        // A dotted path walks Showtime first and then MovieImageUrl, so while Showtime is null the
        // path cannot resolve and the image has nothing to show.
        movieImage.SetBinding(Image.SourceProperty,
          $"{nameof(ConfirmationShowtimeViewModel.Showtime)}.{nameof(ConfirmationShowtime.MovieImageUrl)}");

        ConfirmationShowtimeItemTitle.SetBinding(Label.TextProperty,
            $"{nameof(ConfirmationShowtimeViewModel.Showtime)}.{nameof(ConfirmationShowtime.Title)}");
        ConfirmationShowtimeItemTitle.SetBinding(Label.IsVisibleProperty,
          nameof(ConfirmationShowtimeViewModel.ShowtimeString));

        ConfirmationShowtimeItemClose.SetBinding(Button.IsVisibleProperty,
          nameof(ConfirmationShowtimeViewModel.ShowSpecialInstructions));

        ConfirmationShowtimeItemSpecialInstructions.SetBinding(ExtendedLabel.TextProperty,
          nameof(ConfirmationShowtimeViewModel.SpecialInstructions));

        // The special-instructions label and the city/state label below share the same map
        // command, so tapping either one runs the same action.
        ConfirmationShowtimeItemSpecialInstructions.SetBinding(ExtendedLabel.CommandProperty,
          nameof(ConfirmationShowtimeViewModel.ShowMapCommand));

        ConfirmationShowtimeItemTheaterName.SetBinding(Label.TextProperty,
          $"{nameof(ConfirmationShowtimeViewModel.Theater)}.{nameof(BasicTheater.Name)}");

        ConfirmationShowtimeItemTheaterCityState.SetBinding(Label.TextProperty,
          nameof(ConfirmationShowtimeViewModel.TheaterCityState));

        ConfirmationShowtimeItemTheaterCityState.SetBinding(ExtendedLabel.CommandProperty,
          nameof(ConfirmationShowtimeViewModel.ShowMapCommand));

        ConfirmationShowtimeItemAtc.SetBinding(ExtendedLabel.CommandProperty,
          nameof(ConfirmationShowtimeViewModel.CreateCalendarEventCommand));

        ConfirmationShowtimeItemTicketsSectionTitle.SetBinding(Label.TextProperty,
          nameof(ConfirmationShowtimeViewModel.TicketsSectionTitle));

        ConfirmationShowtimeItemTicketsTypes.SetBinding(ItemsView.ItemsSourceProperty,
          nameof(ConfirmationShowtimeViewModel.PrintTypes));

        ConfirmationShowtimeItemTicketsSummary.SetBinding(Label.TextProperty,
          nameof(ConfirmationShowtimeViewModel.TicketsSeatSummary));

        ConfirmationShowtimeItemTicketsEdit.SetBinding(Button.IsVisibleProperty,
          nameof(ConfirmationShowtimeViewModel.ShowChangeSeats));

        ConfirmationShowtimeItemTicketsEdit.SetBinding(Button.CommandProperty,
          nameof(ConfirmationShowtimeViewModel.ChangeSeatsCommand));

        ConfirmationShowtimeItemAuditoriumName.SetBinding(VisualElement.IsVisibleProperty,
          nameof(ConfirmationShowtimeViewModel.IsMovie));

        ConfirmationShowtimeItemAuditoriumName.SetBinding(Label.TextProperty,
          nameof(ConfirmationShowtimeViewModel.AuditoriumCaption));


        // The unqualified IsVisibleProperty is the page's inherited VisualElement field, which is
        // the same bindable property used for the auditorium label above.
        ConfirmationShowtimeItemConcessionCheckIn.SetBinding(IsVisibleProperty,
          nameof(ConfirmationShowtimeViewModel.ShowConcessionSection));

        ConfirmationShowtimeItemConcessionCheckInCaption.SetBinding(Label.TextProperty,
          nameof(ConfirmationShowtimeViewModel.ConcessionCaption));

        // The list takes its items from AdjustedConcessionItems, while the section around it shows
        // only when ShowConcessionSection is true.
        ConfirmationShowtimeItemConcessionCheckInItems.SetBinding(ItemsView.ItemsSourceProperty,
          nameof(ConfirmationShowtimeViewModel.AdjustedConcessionItems));


        // The fulfillment message block has its own visibility flag, so it can show or hide apart
        // from the concession item list.
        ConfirmationShowtimeItemConcessionCheckInOther.SetBinding(IsVisibleProperty,
          nameof(ConfirmationShowtimeViewModel.ShowConcessionMessage));

        ConfirmationShowtimeItemConcessionCheckInOtherCaption.SetBinding(Label.TextProperty,
          nameof(ConfirmationShowtimeViewModel.ConcessionFulfillmentMsg));
    }
}
