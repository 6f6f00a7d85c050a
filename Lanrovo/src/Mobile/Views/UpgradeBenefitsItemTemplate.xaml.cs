/*
 * Starts one-time setup of an UpgradeBenefitsViewModel whenever this Border-based template
 * receives one, not yet initialized, as its binding context.
 */
using Lanrovo.Mobile.ViewModels;
using System;

namespace Lanrovo.Mobile.Views;

public partial class UpgradeBenefitsItemTemplate : Border
{
	public UpgradeBenefitsItemTemplate()
	{
		InitializeComponent();
	}

    protected override async void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Any other binding context type, or a view model already flagged as initialized, skips
        // the call.
        if (BindingContext is UpgradeBenefitsViewModel viewModel && !viewModel.IsInitialized)
        {
            await viewModel.Initialize();
        }
    }

}
