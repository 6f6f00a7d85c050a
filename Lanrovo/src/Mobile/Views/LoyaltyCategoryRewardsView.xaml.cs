/*
 * Pins this view to the first LoyaltyCategoryRewardsViewModel it receives: each binding-context
 * change runs UndoInternalOverriddenBinding, which saves that first model and puts it back
 * whenever any other value, including null, replaces it.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltyCategoryRewardsView : TalvabexContentView<LoyaltyCategoryRewardsViewModel>
{
    /// <summary>
    /// Set once, from the first matching context; never cleared or replaced afterwards.
    /// </summary>
    private LoyaltyCategoryRewardsViewModel _saveViewModel;

    public LoyaltyCategoryRewardsView()
    {
        this.InitializeComponent();
    }


    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        System.Console.WriteLine($"--- LoyaltyCategoryRewardsView.OnBindingContextChanged() type is {BindingContext?.GetType()?.Name ?? "null"}");
        UndoInternalOverriddenBinding();

    }

    private void UndoInternalOverriddenBinding()
    {
        if (BindingContext is LoyaltyCategoryRewardsViewModel expectedViewModel)
        {
            // Later matching view models stay bound but are not saved.
            if (_saveViewModel == null)
            {
                _saveViewModel = BindingContext as LoyaltyCategoryRewardsViewModel;
                System.Console.WriteLine($"--- LoyaltyCategoryRewardsView.OnBindingContextChanged() saved correct binding context.");
            }
        }
        else if (_saveViewModel != null)
        {
            // This assignment re-enters OnBindingContextChanged, which now sees the expected type
            // and stops.
            BindingContext = _saveViewModel;
            System.Console.WriteLine($"--- LoyaltyCategoryRewardsView.OnBindingContextChanged() binding context restored.");
        }

    }
}
