/*
 * Represents one theater in a list. It derives short display text and a first usable image URL
 * from Theater. Selecting the item first closes any open modal. It then either switches the main
 * page to the Theaters tab when this theater is already selected, or makes it the app's selected
 * theater. Finally, it opens the theater home page when not at the root and not already there.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Views;
using Lanrovo.Web.Umbraco.Mobile;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;

namespace Lanrovo.Mobile.ViewModels
{
	public partial class TheaterItemViewModel : TheaterViewModel
	{
		public string CityStateText 
		{
			get
			{
				// Assumes Theater is set; there is no null check here.
				return Theater.City + ", " + Theater.StateAbbreviation;
			}
		}

		public bool ShowFullDetails {get; protected set; }

		public string? TheaterImageUrl
		{
			get
			{
				string? urlString = null;
				if (Theater != null && Theater.TheaterImages != null && Theater.TheaterImages.Any ())
				{
					// Picks the first image with a non-empty large URL. The result is null when
					// none qualifies.
					urlString = Theater.TheaterImages.FirstOrDefault(x => !string.IsNullOrEmpty(x.LargeTheaterImageUrl))?.LargeTheaterImageUrl;
				}
				return urlString;
			}
		}
		TheaterItemNavigationMode TheaterItemNavigationMode { get; set; }

		public TheaterItemViewModel (BasicTheater theater, bool showFullDetails = true, TheaterItemNavigationMode navigationMode = TheaterItemNavigationMode.New) 
		{
			Theater = theater;
			ShowFullDetails = showFullDetails;
			TheaterItemNavigationMode = navigationMode;
		}
				
		[RelayCommand]
		private async Task TheaterSelected()
		{
			try
			{
				if (_navService.ModalNavigationExists)
				{
					await DismissModal();
				}

				// If both Ids are null, for example no theater selected and no Theater, they
				// compare equal and the tab message is sent.
				if (Theater?.Id == MobileApp.Instance.SelectedTheater?.Id)
				{
					WeakReferenceMessenger.Default.Send<MainPageGoToTabMessage>(new MainPageGoToTabMessage(MainPageTab.Theaters));
				}
				else
				{
					MobileApp.Instance.SelectedTheater = Theater;
				}

				if (!_navService.IsRoot && _navService.ActivePage is not TheaterHomePage)
				{
					await Navigate<TheaterHomeViewModel>();
				}
			}
			catch (Exception e)
			{
				MobileApp.Instance.LogException(e);
			}
		}
	}
}
