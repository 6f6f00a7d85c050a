/*
 * Values are 0, 1 and 3, since NewInstallOrAppUpgrade is explicitly 3.
 */
namespace Lanrovo.Mobile.ViewModels
{
	public enum FlashCardViewType
	{
		NewInstallOnly,
		AppUpgradeOnly,
		NewInstallOrAppUpgrade = 3
	}
}
