/*
 * A layout that starts the FAQ view model's async setup once it is bound, unless the model is
 * already initialized.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MovieRewardsFAQItemTemplate : VerticalStackLayout
{
	private MovieRewardsFAQViewModel vm => BindingContext as MovieRewardsFAQViewModel;
    public MovieRewardsFAQItemTemplate()
	{
		InitializeComponent();
	}

    protected override async void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // vm is null when the binding context is missing or of another type.
        if (vm != null && !vm.IsInitialized)
        {
            await vm.Initialize();
        }
    }
}
