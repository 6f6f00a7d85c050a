/*
 * Code-behind that turns a tap on a movie segment into navigation by handing the segment's key to
 * the view model.
 */
using Lanrovo.Mobile.ViewModels;
using System;

namespace Lanrovo.Mobile.Views
{
    public partial class TestTalvabexUnifiedUrlNavFacadePage : TalvabexContentPage<TestTalvabexUnifiedUrlNavFacadeViewModel>
    {
        public TestTalvabexUnifiedUrlNavFacadePage()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
        {
            // Taps whose parameter is null or not a TestMovieSegment are ignored.
            if (e?.Parameter is TestMovieSegment selectedMovieSegment)
            {
                // Set before navigating, because the navigation call takes no argument.
                ViewModel.MovieSegement = selectedMovieSegment.Key;
                await ViewModel.NavigateToMovieSegment();
            }
        }
    }
}
