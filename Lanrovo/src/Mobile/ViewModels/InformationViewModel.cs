/*
 * Holds header and detail text that the constructor sets once and that are exposed read-only.
 */
namespace Lanrovo.Mobile.ViewModels
{
    public class InformationViewModel : SubscriptionsBaseViewModel
    {
        public InformationViewModel(string headerText, string detailText)
        {
            HeaderText = headerText;
            DetailText = detailText;
        }

        public string HeaderText { get; }
        public string DetailText { get; }
    }
}
