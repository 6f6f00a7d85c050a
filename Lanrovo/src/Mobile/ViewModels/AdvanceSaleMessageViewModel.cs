/*
 * Builds the notice shown on a movie's showtime view in one of two forms. The public constructor
 * makes the advance-sale form, with the icon shown. The static factory calls the private
 * constructor to make the no-showtimes form, with the icon hidden. Both forms keep the date as
 * StartDate, and selecting the showdate broadcasts that date through the weak-reference messenger.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;

namespace Lanrovo.Mobile.ViewModels
{
   public partial class AdvanceSaleMessageViewModel : TalvabexViewModel
   {
      [ObservableProperty]
      private bool _isIconVisible;

      [ObservableProperty]
      private string _messageText;

      [ObservableProperty]
      private DateTime _startDate;

      /// <summary>
      /// Gives the full weekday name, full month name, day without a leading zero and four-digit
      /// year. No culture is passed, so the current culture sets the names.
      /// </summary>
      private const string DATE_FORMAT = "dddd, MMMM d, yyyy";

      /// <summary>
      /// The factory is the only way other code can reach the private no-showtimes constructor,
      /// since both constructors take a date and a title.
      /// </summary>
      public static AdvanceSaleMessageViewModel CreateNoShowtimes(
         DateTime date,
         string movieTitle,
         MovieDetailMode movieDetailsMode,
         string zipCode) {
         return new AdvanceSaleMessageViewModel(date, movieTitle, movieDetailsMode, zipCode);
      }

      public AdvanceSaleMessageViewModel(DateTime date, string movieTitle) {
         IsIconVisible = true;
         MessageText = $"The first showtimes scheduled for {movieTitle} are on {date.ToString(DATE_FORMAT)}.";
         StartDate = date;
      }

      [RelayCommand]
      private void OnShowdateSelected() {
         // Listeners get the stored StartDate, which is the date named in the message text.
         WeakReferenceMessenger.Default.Send(new AdvancedShowtimesChangedMessage(StartDate));
      }

      private AdvanceSaleMessageViewModel(DateTime date, string movieTitle, MovieDetailMode movieDetailsMode, string zipCode) {
         IsIconVisible = false;
         // GeoCoordinates mode words the place as "near you"; every other mode names the zip code
         // instead.
         MessageText = $"No showtimes are scheduled for {movieTitle} {(movieDetailsMode == MovieDetailMode.GeoCoordinates ? $"near you" : $"near {zipCode}")} on {date.ToString(DATE_FORMAT)}.";
         StartDate = date;
      }
   }
}
