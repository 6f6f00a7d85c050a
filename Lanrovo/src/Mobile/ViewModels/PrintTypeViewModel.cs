/*
 * Holds one print type badge for a showtime block, shown either as an image or as text, and opens
 * a details popup bound to itself when its command runs.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Lanrovo.Mobile.Views;
using Mopups.Pages;
using Mopups.Services;

namespace Lanrovo.Mobile.ViewModels
{
    public class PrintTypeViewModel : TalvabexViewModel
    {
        public ICommand ShowPrintTypeDetailsCommand { get; protected set;}

        public PrintTypeViewModel()
        {
            ShowPrintTypeDetailsCommand = SetupAsyncCommand(ShowPrintTypeDetails);
        }

        public bool ShowText
        {
            // Text and image modes are exclusive: the text shows only when ShowImage is false.
            get { return !ShowImage; }
        }

        public bool ShowImage { get; set; }

        public bool ShowPopupImage
        {
            get { return !string.IsNullOrWhiteSpace(this.ImageUrl); }
        }

        public bool HasLinkedShowtime { get; set; }

        public string PrintTypeValue { get; set;}
        public string ImageUrl { get; set; }
        public string Description { get; set; }
        public bool IsSpotlightedMovie { get; set; }
        public bool IsSpotlightedMovieLightTheme { get; set; }

        async Task ShowPrintTypeDetails()
        {
            var popup = new PrintTypePopupPage { BindingContext = this };
            // The popup is pushed only when no other popup is open, so repeated taps don't stack
            // copies.
            if (MopupService.Instance.PopupStack.Count == 0)
                await MopupService.Instance.PushAsync(popup);
        }
    }
}
