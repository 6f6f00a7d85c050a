/*
 * Builds a featured carousel card. The constructor picks theme-dependent image placeholders and
 * sizes the card from a width shared by every instance. Each binding-context change refreshes the
 * liked status and the image source from the view model. Exceptions raised while binding are
 * logged rather than thrown.
 */
using System;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    public partial class FeaturedScrollerItemView : TalvabexContentView<FeaturedScrollerItemViewModel>
    {
        public FeaturedScrollerItemView()
        {
            this.InitializeComponent();

            // Dark theme uses the first placeholder and any other theme the second.
            FeaturedItemImage.LoadingPlaceholder = App.Current.RequestedTheme == AppTheme.Dark ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
            FeaturedItemImage.ErrorPlaceholder = App.Current.RequestedTheme == AppTheme.Dark ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
            SetWidths();
        }


        protected override void OnBindingContextChanged()
        {

            try
            {
                base.OnBindingContextChanged();

                // Set Image placeholders according to theme (after page has been constructed)
                if (BindingContext is FeaturedScrollerItemViewModel vm)
                {
                    vm.GetLikedStatus();
                    // A null, empty or whitespace URL falls back to the themed placeholder.
                    FeaturedItemImage.Source = !string.IsNullOrWhiteSpace(vm.FeaturedItemImageUrl) ? vm.FeaturedItemImageUrl : App.Current.RequestedTheme == AppTheme.Dark ? App.Current.NamedResources.movieStillPlaceholder_1 : App.Current.NamedResources.movieStillPlaceholder_2;
                }
                
            }
            catch (Exception e)
            {
                MobileApp.Instance.LogException(e);
            }
        }

        /// <summary>
        /// Static initializers run in text order, so peekValue must stay above cardWidth.
        /// </summary>
        private static double peekValue = 15d;
        /// <summary>
        /// Computed once per app run. For example, a 400-wide screen gives 400 - 24 - 15 = 361.
        /// </summary>
        private static double cardWidth = (App.Current.ScreenWidth - (App.Current.ScreenWidth * 0.06)) - peekValue;

        private void SetWidths()
        {
            BorderLayout.WidthRequest = cardWidth;
            // 1.777… is 16/9, so the image keeps a 16:9 ratio at the card width.
            FeaturedItemImage.ResizeKeepingAspectRatio(cardWidth, 1.7777777777777777D);
        }
    }
}
