/*
 * Loads the frequently asked questions for one category from the mobile API client and exposes
 * them both as raw Faq models and as per-item FAQViewModel wrappers. Prepare must run before
 * Initialize, because it copies the category from the navigation parameters and everything after
 * reads it. Initialize then runs base setup, records the screen under the derived heading, and
 * calls LoadFaqs. LoadFaqs fetches the category's entries and fires the category-specific Tealium
 * view. It wraps the request in IsBusy and records any failure in ServiceCallException.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Services.Teal;

using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class FAQListViewModel : LoyaltyBaseViewModel, ITalvabexViewModel<FAQListViewModel.Parameters>
    {
        /// <summary>
        /// Member names are sent verbatim through ToString() as the API category key and also form
        /// the fallback heading, so renaming a member changes both the request and the caption.
        /// </summary>
        public enum FaqCategory
        {
            General,
            Connections,
            Subscriptions,
            MovieRewards,
            MovieClubLite,
            MovieClubPause,
            LanrovoCash,
            MFA
        }
        private readonly IMobileClient _mobileClient;

        /// <summary>
        /// The generated Category property also raises a change for HeadingCaption, which is
        /// computed and would otherwise never refresh in bindings when the category changes.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HeadingCaption))]
        protected FAQListViewModel.FaqCategory category;

        [ObservableProperty]
        protected List<Faq> faqs;

        [ObservableProperty]
        private List<FAQViewModel> faqVMs;

        /// <summary>
        /// Example: General falls to the default arm and gives "General FAQ", while Subscriptions
        /// takes its prefix from ProgramName. LanrovoCash is the one arm without the " FAQ" suffix.
        /// </summary>
        public string HeadingCaption => Category switch
        {
            FaqCategory.Subscriptions => ProgramName + " FAQ",
            FaqCategory.MovieRewards => "Movie Rewards FAQ",
            FaqCategory.MovieClubLite => "Movie Club Lite FAQ",
            FaqCategory.MovieClubPause => "Movie Club Pause FAQ",
            FaqCategory.LanrovoCash => "Lanrovo Cash",
            FaqCategory.MFA => "Multi Factor Authentication FAQ",
            _ => Category.ToString() + " FAQ",
        };

        public FAQListViewModel(IMobileClient mobileClient)
        {
            _mobileClient = mobileClient;
            Title = "Frequently Asked Questions";
        }

        /// <summary>
        /// With null parameters Category stays at its default, General, the first enum member.
        /// </summary>
        public void Prepare(FAQListViewModel.Parameters parameters)
        {
            if (parameters != null)
            {
                Category = parameters.Category;
            }
        }

        /// <summary>
        /// Base initialization runs first, then the analytics screen name is taken from
        /// HeadingCaption, which already reflects the category set in Prepare.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            Analytics.MeasureScreen(HeadingCaption);
            await LoadFaqs();
        }

        private async Task LoadFaqs()
        {
            try
            {
                // Clearing ServiceCallException at the start keeps an earlier failure from
                // lingering once a retry succeeds.
                IsBusy = true;
                ServiceCallException = null;

                // Example: MovieClubLite is requested as the string "MovieClubLite".
                var response = await _mobileClient.GetFaqsv2(Category.ToString());
                Faqs = response.Data;
                // If response.Data is null, Select throws and the catch block handles it, leaving
                // Faqs set to null and FaqVMs unchanged.
                FaqVMs = Faqs.Select(x => x.ToFAQViewModel()).ToList();

                // Track Tealium View
                switch (Category)
                {
                    // Only these three categories send a Tealium view, and only after a successful
                    // load. Subscriptions is reported as "movie club faq", and every other
                    // category sends nothing.
                    case FaqCategory.Subscriptions:
                        TealiumService.TrackViewEventByPageName("movie club faq");
                        break;
                    case FaqCategory.MovieClubLite:
                        TealiumService.TrackViewEventByPageName("movie club lite faq");
                        break;
                    case FaqCategory.MovieClubPause:
                        TealiumService.TrackViewEventByPageName("movie club pause faq");
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is kept on the view model before being passed to HandleException
                // with a context label.
                ServiceCallException = ex;
                HandleException(ex, "Loading FAQs");
            }
            finally
            {
                // Runs on both success and failure, so the busy indicator is always cleared.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a fixed in-memory list of 21 sample entries. LoadFaqs never calls it.
        /// </summary>
        protected List<Faq> GenTestData()
        {
            return new List<Faq>()
            {
                new Faq(){Question="How do I use Connections?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="Where Do I get the app?",Answer="Go to the Apple store for iPhone apps and search for the Lanrovo app. Go to the Google play store for Android devices."},
                new Faq(){Question="How much does Connections Cost?",Answer="Connections is a free loyalty program for all Lanrovo users."},
                new Faq(){Question="How big can these answers be?",Answer="Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book. It has survived not only five centuries, but also the leap into electronic typesetting, remaining essentially unchanged. It was popularised in the 1960s with the release of Letraset sheets containing Lorem Ipsum passages, and more recently with desktop publishing software like Aldus PageMaker including versions of Lorem Ipsum." },
                new Faq(){Question="How do I use Connections1?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections2?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections3?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections4?",Answer="Many desktop publishing packages and web page editors now use Lorem Ipsum as their default model text, and a search for 'lorem ipsum' will uncover many web sites still in their infancy"},
                new Faq(){Question="How do I use Connections5?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections6?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections7?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections8?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections9?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections10?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections11?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections12?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections13?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections14?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections15?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections16?",Answer="Scan your connection code when you purchase."},
                new Faq(){Question="How do I use Connections17?",Answer="Scan your connection code when you purchase."},
            };
        }

        /// <summary>
        /// Navigation payload handed to Prepare; it carries only the category.
        /// </summary>
        public class Parameters
        {
            public FaqCategory Category { get; set; }
        }
    }
}
