/*
 * A welcome panel for a rewards tier whose constructor only loads its XAML layout.
 */
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui;
using FFImageLoading;

namespace Lanrovo.Mobile.Views
{
    public partial class MovieRewardsTierWelcomeView: TalvabexContentView<MovieRewardsTierWelcomeViewModel>
    {

        public MovieRewardsTierWelcomeView()
        {
            InitializeComponent();

        }
    }
}
