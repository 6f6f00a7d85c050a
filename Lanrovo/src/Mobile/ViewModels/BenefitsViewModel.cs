/*
 * Shows a benefits summary by reusing the subscriptions view model resolved from the service
 * container, initializing it during Initialize only if it has not been initialized yet.
 */
using Lanrovo.Mobile.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.ViewModels
{
	public partial class BenefitsViewModel : TalvabexViewModel
	{
		[ObservableProperty]
		SubscriptionsMainViewModel _subscriptionsMainVM;
		public BenefitsViewModel()
			: base()
		{
			Title = "Benefits Summary";
			SubscriptionsMainVM = ServiceHelper.GetService<SubscriptionsMainViewModel>();
		}

		public override async Task Initialize()
		{
			await base.Initialize();

			try
			{
				ShowProgress();

				// If the subscriptions view model could not be resolved, IsInitialized is left
				// unchanged.
				if (SubscriptionsMainVM != null)
				{
					if (!SubscriptionsMainVM.IsInitialized)
						await SubscriptionsMainVM.Initialize(true);

					IsInitialized = true;
				}
			}
			catch (Exception ex)
			{
				MobileApp.Instance.LogException(ex);
			}
			finally
			{
				// Progress is dismissed after either success or a logged failure.
				DismissProgress();
			}
		}

	}
}
