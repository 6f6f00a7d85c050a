/*
 * Picks the logo image for one print-type entry whenever the control receives a new binding
 * context. The view model's PrintTypeValue string selects a pair of named resources. In each pair,
 * the _1 member is the light-theme image and the _2 member is the dark-theme image. For a
 * spotlighted movie, the pair is resolved once from the view model's own light-theme flag.
 * Otherwise both images are handed to SetAppTheme, so the shown image follows the app theme.
 * PrintTypeImage is the only element this code changes.
 */
namespace Lanrovo.Mobile.Views;

public partial class PrintTypeItemImageTemplate : ContentView
{
    public PrintTypeItemImageTemplate()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs each time BindingContext is set or replaced, so the image is chosen again for every
    /// item bound to this control rather than once at construction.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // The as-cast yields null when the context is null or of any other type, and in that case
        // the method leaves the image untouched.
        var printTypeView = this.BindingContext as ViewModels.PrintTypeViewModel;

        if (printTypeView is not null)
        {
            // Matching is exact and case-sensitive, and there is no default case. Any other string
            // changes nothing, so the image keeps whatever source it already had.
            switch (printTypeView.PrintTypeValue)
            {
                case "Lanrovo XD":
                    // Spotlighted items ignore the app theme: the flag picks one image and assigns
                    // it directly, so a later theme switch does not change it. Example:
                    // IsSpotlightedMovie true with IsSpotlightedMovieLightTheme false gives
                    // xd_logo_2.
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.xd_logo_1 : App.Current.NamedResources.xd_logo_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.xd_logo_1 , App.Current.NamedResources.xd_logo_2);
                    break;

                // Every case below repeats the same two-branch pattern with its own resource pair.
                // Adding a print type means adding a case with a matching _1 and _2 pair.
                case "RealD 3D":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.real_3d_1 : App.Current.NamedResources.real_3d_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.real_3d_1, App.Current.NamedResources.real_3d_2);
                    break;

                case "Auro Sound":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.print_auro_sound_1 : App.Current.NamedResources.print_auro_sound_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.print_auro_sound_1, App.Current.NamedResources.print_auro_sound_2);
                    break;

                case "D-BOX":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.dbox_1 : App.Current.NamedResources.dbox_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.dbox_1, App.Current.NamedResources.dbox_2);
                    break;

                case "D-BOX Some Seats":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.dbox_some_seats_1 : App.Current.NamedResources.dbox_some_seats_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.dbox_some_seats_1, App.Current.NamedResources.dbox_some_seats_2);
                    break;

                case "Immersive Cinema":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.print_hfr_1 : App.Current.NamedResources.print_hfr_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.print_hfr_1, App.Current.NamedResources.print_hfr_2);
                    break;

                case "IMAX 2D":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.print_imax_2d_1 : App.Current.NamedResources.print_imax_2d_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.print_imax_2d_1, App.Current.NamedResources.print_imax_2d_2);
                    break;

                case "IMAX 3D":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.print_imax_3d_1 : App.Current.NamedResources.print_imax_3d_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.print_imax_3d_1, App.Current.NamedResources.print_imax_3d_2);
                    break;

                case "Ultra 3D":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.print_ultra3d_1 : App.Current.NamedResources.print_ultra3d_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.print_ultra3d_1, App.Current.NamedResources.print_ultra3d_2);
                    break;

                case "Dolby Atmos":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.dolby_atmos_1 : App.Current.NamedResources.dolby_atmos_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.dolby_atmos_1, App.Current.NamedResources.dolby_atmos_2);
                    break;

                // As in every case above, the non-spotlighted branch passes the light image, then
                // the dark one, to SetAppTheme. So screenx_1 shows under the light theme,
                // screenx_2 under the dark theme, and the image updates when the theme changes.
                case "ScreenX":
                    if (printTypeView.IsSpotlightedMovie)
                        this.PrintTypeImage.Source = printTypeView.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.screenx_1 : App.Current.NamedResources.screenx_2;
                    else
                        this.PrintTypeImage.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.screenx_1, App.Current.NamedResources.screenx_2);
                    break;
            }
        }
    }
}
