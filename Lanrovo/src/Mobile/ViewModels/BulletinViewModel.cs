/*
 * Loads the current bulletin from the mobile client and decides whether to show it, using
 * per-bulletin tracking records held by the app. Assigning a bulletin runs SetTrackingData, which
 * compares the bulletin's publish date with the stored record, then resets or restores the
 * dismissed and maximum-views state and counts a view. Dismissing writes the record back through
 * UpdateBulletinTracking. Depending on whether a retry command was supplied, a load failure either
 * shows a try-again state or is logged and rethrown.
 */
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class BulletinViewModel : TalvabexViewModel
	{
		private Bulletin _bulletin;
		private bool _onlyContent;

		private readonly IMobileClient _mobileClient;
		/// <summary>
		/// Both flags are derived from tracking data in SetTrackingData; ShowBulletin hides the
		/// bulletin when either one is true.
		/// </summary>
		private bool _dismissedBulletin;
		private bool _readchedMaxViews;
		public Bulletin TalvabexBulletin
		{
			get => _bulletin;
			set
			{
				_bulletin = value;
				SetTrackingData(_bulletin);
				// Every display property is derived from the bulletin, so all of them are raised
				// together.
				RaiseAllPropertiesChanged();
			}
		}

		public bool ShowBulletin => _bulletin != null && _dismissedBulletin == false && _readchedMaxViews == false;

		public bool ShowCloseIcon => _bulletin?.IsDismissable ?? false;

		public bool ShowCTA =>
			string.IsNullOrWhiteSpace(_bulletin?.CTAButtonText) == false &&
			string.IsNullOrWhiteSpace(_bulletin?.CTAButtonLinkUrl) == false;

		public string BulletinTitle => _bulletin?.Title;

		public string Description => _bulletin?.Description;

		public string CTA_Text => _bulletin?.CTAButtonText;

		//CWS-6437
		public bool HasTitle
		{
			get 
			{
				if(_bulletin !=null)
				{
					if(string.IsNullOrWhiteSpace(_bulletin.Title))
					{
						return false;
					}
					return true;
				}
				return false;
			
			}
		}

		public bool OnlyContent
		{
			get => _onlyContent;
			set => SetProperty(ref _onlyContent, value);
		}

		//CWS-5327 Added a new business rule for Bulletin Display
		public bool IsDismissable => TalvabexBulletin?.IsDismissable ?? false;


		public BulletinViewModel(ICommand tryAgainCommand)
		{
			_mobileClient = ServiceHelper.GetService<IMobileClient>();

			TryAgainCommand = tryAgainCommand;
			TryAgainHeaderText = "Unable to download bulletin";
			TryAgainHelpText = "Make sure you have a valid connection. Pull to refresh or tap Try Again";

			CTA_Command = SetupAsyncCommand(CTA_CommandHandler);
			DismissBulletinCommand = SetupCommand(DismissBulletinHandler);

			ShowTryAgain = false;
			IsBusy = false;
		}

		public async Task LoadData()
		{
			ShowTryAgain = false;
			IsBusy = true;
			try
			{
				var response = await _mobileClient.GetBulletinAsync();

				// A null response or payload leaves the previously assigned bulletin in place.
				if (response?.Data != null)
				{
					TalvabexBulletin = response.Data;
				}
			}
			catch (Exception ex)
			{
				// With a retry command, the error is swallowed and the try-again UI is shown;
				// without one, it is logged and rethrown to the caller.
				if (TryAgainCommand != null)
				{
					ShowTryAgain = true;
				}
				else
				{
					MobileApp.Instance.LogException(ex);
					throw;
				}
			}
			finally
			{
				IsBusy = false;
			}
		}

		public ICommand CTA_Command { get; }
		private async Task CTA_CommandHandler()
		{
			await this.Navigate(_bulletin.CTAButtonLinkUrl);
		}

		public ICommand DismissBulletinCommand { get; protected set; }
		private void DismissBulletinHandler()
		{
			// Only the in-memory flag and the stored Dismissed value change; the bulletin stays
			// assigned.
			_dismissedBulletin = true;
			RaisePropertyChanged(nameof(ShowBulletin));
			UpdateBulletinTracking(_bulletin);
		}

		//CWS-5963 changes ugly
		private void SetTrackingData(Bulletin bulletin)
		{
			//Check for tracking Info
			BulletinTracking trackingInfo = MobileApp.Instance.GetBulletinTracking(bulletin.Id);
			bool isModified = true;
			// When no record exists, isModified stays true and UpdateBulletinTracking creates one
			// with a view count of 1.
			if (trackingInfo != null)
			{
				//check if the LastpublishedDate is newer then modifie tracking info
				if (bulletin.LastPublishedDate.CompareTo(trackingInfo.LastPublishedDate) > 0)
				{
					_dismissedBulletin = false;
					_readchedMaxViews = false;
				}
				else
				{
					_dismissedBulletin = trackingInfo.Dismissed;
					if (bulletin.MaxViews == 0)
					{
						_readchedMaxViews = false;
					}
					else
					{
						// Example: with MaxViews 3 and 3 stored views, 3 > 3 is false, so the
						// bulletin shows and the count rises to 4; on the next load 4 > 3 hides
						// it. A MaxViews of 0 means no limit.
						_readchedMaxViews = trackingInfo.NumberOfViews > bulletin.MaxViews;
					}
					if (!_dismissedBulletin && !_readchedMaxViews && bulletin.MaxViews > 0)
					{
						trackingInfo.NumberOfViews++;
					}
					else
                    {
						// Dismissed, capped or unlimited bulletins skip the write, so their stored
						// records are left as they were.
						isModified = false;
                    }
				}
			}
			if(isModified)
            {
				//update the tracking to the current Bulletin CWS-5963 Handling emptyList
				UpdateBulletinTracking(bulletin);
			}
				
		}

		private void UpdateBulletinTracking(Bulletin bulletin)
		{
			//Check for tracking Info
			BulletinTracking trackingInfo = MobileApp.Instance.GetBulletinTracking(bulletin.Id);

			if (trackingInfo == null)
			{
				trackingInfo = CreateBulletinTrackingItem(bulletin);
				trackingInfo.NumberOfViews = 1;
			}
			else
			{
				// Copies the current dismissed flag so a dismissal carries across loads.
				trackingInfo.Dismissed = _dismissedBulletin;
				// A newer version starts its view count again, counting the current display.
				if (bulletin.LastPublishedDate.CompareTo(trackingInfo.LastPublishedDate) > 0)
				{
					trackingInfo.NumberOfViews = 1;
				}
				trackingInfo.LastPublishedDate = bulletin.LastPublishedDate;
			}

			MobileApp.Instance.UpdateBulletinTracking(trackingInfo);
		}

		private BulletinTracking CreateBulletinTrackingItem(Bulletin bulletin)
        {
			BulletinTracking trackingInfo = new BulletinTracking()
			{
				Id = _bulletin.Id,
				LastPublishedDate = _bulletin.LastPublishedDate,
				Dismissed = false,
				NumberOfViews = 1
			};
			return trackingInfo;
		}

	}
}
