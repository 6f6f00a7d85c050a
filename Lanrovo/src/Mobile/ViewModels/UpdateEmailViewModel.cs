/*
 * Lets a signed-in customer change their sign-in email. The update command first checks the three
 * fields locally. Only if all pass does it send a profile update carrying the new email and
 * current password, together with the customer's existing name, phone and postal code. After the
 * server accepts it, the saved credentials are replaced, a ProfileEdited refresh message is sent
 * and the page closes. Server failures end up in a field error or an alert instead: a wrong
 * password, an address already in use, or any other error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels
{
	using Validation = Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation;
	public partial class UpdateEmailViewModel : TalvabexViewModel, ICloseOnSignOut
	{
		/// <summary>
		/// Holds the three fields in one list so validation can clear and check them together.
		/// </summary>
		private readonly List<ValidatableObject<string>> _validatableObjects =
			new List<ValidatableObject<string>>();

		public ValidatableObject<string> EmailAddress { get; } = new ValidatableObject<string>();

		public ValidatableObject<string> ConfirmEmailAddress { get; } = new ValidatableObject<string>();

		public ValidatableObject<string> Password { get; } = new ValidatableObject<string>();

		public UpdateEmailViewModel()
		{
			Title = "Update Email Address";

			_validatableObjects.Add(EmailAddress);
			_validatableObjects.Add(ConfirmEmailAddress);
			_validatableObjects.Add(Password);

			AutoTrackTealiumPageView = true;
		}

		public override async Task Initialize()
		{
			await base.Initialize();

			Analytics.MeasureScreen(AnalyticsScreenNames.UpdateEmailAddress);
		}

		[RelayCommand]
		async Task UpdateEmailAddress()
		{
			if (!AreAllFieldsValid())
			{
				return;
			}

			await DoUpdateEmailAddress();
		}

		[RelayCommand]
		async Task Cancel()
		{
			await Close();
		}

		private async Task DoUpdateEmailAddress()
		{
			try
			{
				IsBusy = true;

				// The other profile fields are copied from the cached customer, so they go back
				// unchanged alongside the new email.
				var request = new Web.Umbraco.Mobile.ApiModels.ProfileUpdate()
				{
					Id = Account.Instance.Customer.Id,
					Email = EmailAddress.Value,
					OldPassword = Password.Value,
					FirstName = Account.Instance.Customer.FirstName,
					LastName = Account.Instance.Customer.LastName,
					Phone = Account.Instance.Customer.Phone,
					PostalCode = Account.Instance.Customer.PostalCode
				};

				await Account.Instance.UpdateProfileAsync(request);
				// Runs only after the server call has returned, so stored credentials are replaced
				// only once the server has accepted the new email; the email is trimmed here but
				// not in the request.
				await Account.Instance.UpdateSavedCredentialsAsync(EmailAddress.Value.Trim(), Password.Value);

				WeakReferenceMessenger.Default.Send(new RefreshMessage(Enums.RefreshFlag.ProfileEdited));

				await Close();
			}
			catch (RestAuthException)
			{
				ShowAlert("Error Updating Email", "Invalid password provided.", "OK");
			}
			catch (RestResourceConflict ex)
			{
				// The address belongs to another account; the server says so.
				EmailAddress.AddError(ex.FriendlyMessage);
				ShowAlert("Error Updating Email", ex.FriendlyMessage, "OK");
			}
			catch (Exception e)
			{
				HandleException(e, "Error Updating Email", false, HandleExceptionType.ShowAlert);
			}
			finally
			{
				IsBusy = false;
			}
		}

		private bool AreAllFieldsValid()
		{
			foreach (var validatableObject in _validatableObjects)
			{
				// Errors from a previous attempt are cleared first; otherwise a field the user has
				// corrected would still count as invalid.
				validatableObject.ClearErrors();
			}

			var request = new ValidationRequest()
			{
				Type = ValidationType.Email,
				Object = EmailAddress.Value
			};

			var result = Validation.Validate(request);

			if (!result.IsValid)
			{
				EmailAddress.AddError(result.Messages[0]);
			}

			if (string.IsNullOrWhiteSpace(ConfirmEmailAddress.Value))
			{
				ConfirmEmailAddress.AddError("Must enter Email Confirmation.");
			}

			if (EmailAddress.Value != null && !EmailAddress.Value.Equals(ConfirmEmailAddress.Value))
			{
				ConfirmEmailAddress.AddError("New Email & Email Confirmation do not match.");
			}

			if (EmailAddress.Value != null &&
				EmailAddress.Value.Equals(Account.Instance.Customer.Email, StringComparison.OrdinalIgnoreCase))
			{
				EmailAddress.AddError(
					"The email address entered above is already associated with this account. If you wish to update, please input a new email address.");
			}

			if (string.IsNullOrWhiteSpace(Password.Value))
			{
				Password.AddError("Must enter password to update email address.");
			}

			// A field can collect more than one error; the result is true only when every field
			// reports IsValid after all the checks above.
			return _validatableObjects.All(x => x.IsValid);
		}
	}
}
