/*
 * Recolors the print-type label when its binding context changes, but only for a spotlighted
 * movie: lightBlack when the light-theme flag is set, otherwise darkWhite. Other items keep the
 * label's existing color.
 */
namespace Lanrovo.Mobile.Views;

public partial class PrintTypeItemTextTemplate : ContentView
{
    public PrintTypeItemTextTemplate()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        var printTypeView = this.BindingContext as ViewModels.PrintTypeViewModel;

        if (printTypeView is not null && printTypeView.IsSpotlightedMovie)
        {
            this.PrintTypeLabel.TextColor = printTypeView.IsSpotlightedMovieLightTheme ? 
                App.Current.NamedResources.lightBlack : App.Current.NamedResources.darkWhite;
        }
    }
}
