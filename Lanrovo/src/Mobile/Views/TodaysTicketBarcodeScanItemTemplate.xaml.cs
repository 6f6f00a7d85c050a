/*
 * Builds a ticket item view whose movie image falls back to its error placeholder when unset, then
 * is sized from the screen width at 16:9.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Graphics;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Extensions;

namespace Lanrovo.Mobile.Views
{
    public partial class TodaysTicketBarcodeScanItemTemplate : TalvabexContentView<MovieTicketViewModel>
    {
        private readonly object _qrCodeImageLock = new object();
        public TodaysTicketBarcodeScanItemTemplate()
        {
            InitializeComponent();
            if(MovieImage.Source == null)
            {
                MovieImage.Source = MovieImage.ErrorPlaceholder;
            }
            // 16.0 keeps the ratio in floating point, about 1.78; integer 16/9 would give 1.
            MovieImage.ResizeKeepingAspectRatio(App.Current.ScreenWidth, (16.0/9));
        }

       
    }
}
