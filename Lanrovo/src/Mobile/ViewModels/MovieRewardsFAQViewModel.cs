/*
 * Supplies the text and navigation commands for a Movie Rewards FAQ card with three entry points.
 * Each entry opens FAQListViewModel filtered to a different category. The general rewards entry is
 * always offered. The Lite and Pause entries depend on ShowLiteFAQ and ShowPauseFAQ, which read
 * the current account status each time they are evaluated.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class MovieRewardsFAQViewModel : TalvabexViewModel
    {
        public MovieRewardsFAQViewModel() : base()
        {
        }

        public string RewardsFAQTitle
        {
            get
            {
                return $"Questions?";
            }
        }

        public string RewardsFAQDetails
        {
            get
            {
                return $"Get answers about points, credits, rewards, and more in the Movie Rewards FAQ.";
            }
        }

        public string RewardsFAQButtonTitle
        {
            get
            {
                return $"Movie Rewards FAQ";
            }
        }

        /// <summary>
        /// The toolkit generates RewardsFaqCommand from this method; each of the three FAQ methods
        /// below differs only in the category passed to FAQListViewModel.
        /// </summary>
        [RelayCommand]
        private async Task RewardsFaq()
        {
            await this.Navigate<FAQListViewModel, FAQListViewModel.Parameters>(new FAQListViewModel.Parameters() { Category = FAQListViewModel.FaqCategory.MovieRewards }, true);
        }

        public bool ShowLiteFAQ
        {
            // When the account status is null the comparison is against null, so the Lite entry is
            // hidden rather than throwing.
            get => Account.Instance.CustomerAcctStatus?.Program == Framework.Enums.Customer.Program.MovieClubLite;
        }
        public string LiteFAQDetails
        {
            get
            {
                return $"Looking for info on Movie Club Lite? Find out everything you need to know in the Movie Club Lite FAQ.";
            }
        }

        public string LiteFAQButtonTitle
        {
            get
            {
                return $"Movie Club Lite FAQ";
            }
        }

        /// <summary>
        /// Generates LiteFaqCommand, which opens the list filtered to the MovieClubLite category.
        /// </summary>
        [RelayCommand]
        private async Task LiteFaq()
        {
            await this.Navigate<FAQListViewModel, FAQListViewModel.Parameters>(new FAQListViewModel.Parameters() { Category = FAQListViewModel.FaqCategory.MovieClubLite }, true);
        }

        public bool ShowPauseFAQ
        {
            // Checks for null explicitly, so an unloaded account status hides the Pause entry.
            get => (Account.Instance.CustomerAcctStatus != null && Account.Instance.CustomerAcctStatus.IsPaused);
        }

        public string PauseFAQDetails
        {
            get
            {
                return $"Looking for info on Movie Club Pause? Find out everything you need to know in the Movie Club Pause FAQ.";
            }
        }

        public string PauseFAQButtonTitle
        {
            get
            {
                return $"Movie Club Pause FAQ";
            }
        }

        /// <summary>
        /// Generates PauseFaqCommand, which opens the list filtered to the MovieClubPause category.
        /// </summary>
        [RelayCommand]
        private async Task PauseFaq()
        {
            await this.Navigate<FAQListViewModel, FAQListViewModel.Parameters>(new FAQListViewModel.Parameters() { Category = FAQListViewModel.FaqCategory.MovieClubPause }, true);
        }
    }
}
