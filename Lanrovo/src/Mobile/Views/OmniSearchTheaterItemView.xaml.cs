/*
 * Shows a theater result in search: when the binding context changes it picks the image, and a tap
 * runs the view model's selection command, logging any exception instead of letting it escape.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class OmniSearchTheaterItemView : TalvabexContentView<TheaterItemViewModel>
{
    public OmniSearchTheaterItemView()
    {
        InitializeComponent();
    }
    
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        var theaterImagePath = App.Current.SelectedTheme == AppTheme.Light
            ? "ic_theater_32_inactive_2.png"
            : "ic_theater_32_inactive_2.png";
        // Uses the bundled icon when the view model is null or its URL is null or empty.
        TheaterImage.Source = !string.IsNullOrEmpty(ViewModel?.TheaterImageUrl)
            ? ViewModel.TheaterImageUrl
            : theaterImagePath;
    }

    protected void OnTheaterTapped(object sender, EventArgs args)
    {
        try
        {
            // Exceptions here, including one from a null ViewModel, are caught and logged.
            ViewModel.TheaterSelectedCommand.Execute(null);
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }
}
