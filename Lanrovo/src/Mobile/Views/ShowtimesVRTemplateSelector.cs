/*
 * Chooses showtime list templates by item type and a flag on the item. A share item becomes a
 * spacer or share cell by IsSpacer, and a start time becomes a VR or standard cell by its
 * showtime's IsVR. Anything else gets a blank template.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public class ShowtimesVRTemplateSelector : DataTemplateSelector
{

	readonly DataTemplate ShowtimeDataTemplate;
	readonly DataTemplate ShowtimeVrItemTemplate;
	readonly DataTemplate ShareShowtimeItemTemplate;
	readonly DataTemplate ShowtimeItemSpacerTemplate;
	readonly DataTemplate BlankTemplate = new DataTemplate();

	public ShowtimesVRTemplateSelector()
	{
		// Inside typeof, each name resolves to the view class, not to the field of the same name.
		ShowtimeDataTemplate = new DataTemplate(typeof(ShowtimeDataTemplate));
		ShowtimeVrItemTemplate = new DataTemplate(typeof(ShowtimeVrItemTemplate));
		ShareShowtimeItemTemplate = new DataTemplate(typeof(ShareShowtimeItemTemplate));
		ShowtimeItemSpacerTemplate = new DataTemplate(typeof(ShowtimeItemSpacerTemplate));
	}

	protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
	{
		if (item is ShareShowtimeItemViewModel shareShowtimeItemViewModel)
		{
			return shareShowtimeItemViewModel.IsSpacer ? ShowtimeItemSpacerTemplate : ShareShowtimeItemTemplate;
		}

		if (item is StartTimeViewModel startTimeViewModel)
		{
			// Showtime must be non-null, since IsVR is read from it directly.
			return startTimeViewModel.Showtime.IsVR ? ShowtimeVrItemTemplate : ShowtimeDataTemplate;
		}

		return BlankTemplate;
	}
}
