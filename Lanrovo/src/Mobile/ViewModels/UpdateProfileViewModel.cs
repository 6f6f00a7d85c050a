/*
 * Loads the customer's profile from the customer client into editable, validatable fields and
 * sends edits back as a profile update. Initialize records the screen and calls LoadProfile, which
 * keeps the server response in _resp. Validation later compares the email against that response,
 * so the email and confirmation checks run only when the email has been changed. A failed check
 * raises FailedValidation with the invalid fields; a successful update sends a ProfileEdited
 * refresh message and closes the page. Birth date keeps only the month and day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Lanrovo.Framework.Enums.Customer;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.ViewModels
{
	using Validation = Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation;
	public partial class UpdateProfileViewModel : TalvabexViewModel, ICloseOnSignOut
	{
		/// <summary>
		/// Set by LoadProfile and read by AreAllFieldsValid to tell whether the email was changed.
		/// </summary>
		private BaseResponse<Customer> _resp;
		private readonly List<ValidatableObject<string>> _validatableObjects = new List<ValidatableObject<string>>();
		private readonly ValidatableObject<string> _firstName = new ValidatableObject<string>();
		private readonly ValidatableObject<string> _lastName = new ValidatableObject<string>();
		private readonly ValidatableObject<string> _emailAddress = new ValidatableObject<string>();
		private readonly ValidatableObject<string> _confirmEmail = new ValidatableObject<string>();
		private readonly ValidatableObject<string> _postalCode = new ValidatableObject<string>();
		private readonly ValidatableObject<string> _phoneNumber = new ValidatableObject<string>();
		/// <summary>
		/// The toolkit generates the Gender property from this field; the attribute also raises a
		/// change for GenderCaption so the caption follows the value.
		/// </summary>
		[ObservableProperty, NotifyPropertyChangedFor(nameof(GenderCaption))]
		private GenderType? gender;
		private DateTime? _dateOfBirth;
		private readonly ICustomerClient _customerClient;

		public event EventHandler<FailedValidationEventArgs> FailedValidation;

		public UpdateProfileViewModel(ICustomerClient customerClient)
		{
			_customerClient = customerClient;
			Title = "Edit Profile";
			
			InAppMessagePageName = "EditProfile";

			// These are display labels only; GenderCaption below uses the enum name, not this
			// list.
			Genders.Add("Not Provided");
			Genders.Add("Male");
			Genders.Add("Female");

			// Password, gender and birth date are not in this list, so validation never clears or
			// checks them.
			_validatableObjects.Add(EmailAddress);
			_validatableObjects.Add(ConfirmEmail);
			_validatableObjects.Add(FirstName);
			_validatableObjects.Add(LastName);
			_validatableObjects.Add(PhoneNumber);
			_validatableObjects.Add(PostalCode);

			AutoTrackTealiumPageView = true;
		}

		public IReadOnlyList<ValidatableObject<string>> ValidatableObjects => _validatableObjects;

		public ValidatableObject<string> FirstName => _firstName;

		public ValidatableObject<string> LastName => _lastName;

		public ValidatableObject<string> EmailAddress => _emailAddress;

		public ValidatableObject<string> ConfirmEmail => _confirmEmail;

		public ValidatableObject<string> PostalCode => _postalCode;

		public ValidatableObject<string> PhoneNumber => _phoneNumber;

		public List<string> Genders { get; protected set; } = new List<string>();

		/// <summary>
		/// Null and NotProvided both show "Not Provided"; any other value shows its enum name.
		/// </summary>
		public string GenderCaption => Gender.HasValue && Gender != Lanrovo.Framework.Enums.Customer.GenderType.NotProvided ? Gender.ToString() : "Not Provided";

		public DateTime? DateOfBirth
		{
			get => _dateOfBirth;
			set
			{
				// Only the month and day are kept: the year is forced to 1904, a year in which Feb
				// 29 exists, so 1990-07-04 becomes 1904-07-04 and a Feb 29 birthday can still be
				// built.
				if (value.HasValue && value.Value.Year != 1904)
				{
					value = new DateTime(1904, value.Value.Month, value.Value.Day);
				}

				_dateOfBirth = value;
				RaisePropertyChanged(nameof(DateOfBirth));
				RaisePropertyChanged(nameof(DateOfBirthCaption));
			}
		}

		/// <summary>
		/// Shown as MM/dd, e.g. 07/04, because the stored year carries no meaning.
		/// </summary>
		public string DateOfBirthCaption => DateOfBirth == null ? "Not Provided" : DateOfBirth.Value.ToString("MM/dd");

		public override async Task Initialize()
		{
			await base.Initialize();

			Analytics.MeasureScreen(AnalyticsScreenNames.UpdateProfile);

			await LoadProfile();
		}

		public async Task LoadProfile()
		{
			try
			{
				IsBusy = true;

				// If this throws, _resp stays null and IsInitialized stays false, and the
				// exception goes to HandleException with an alert.
				_resp = await _customerClient.DetailsAsync(Account.Instance.Customer.Id);
				FirstName.Value = _resp.Data.FirstName;
				LastName.Value = _resp.Data.LastName;
				EmailAddress.Value = _resp.Data.Email;
				Gender = _resp.Data.Gender;
				PostalCode.Value = _resp.Data.PostalCode;
				PhoneNumber.Value = _resp.Data.Phone;
				DateOfBirth = _resp.Data.BirthDate;

				IsInitialized = true;
			}
			catch (Exception ex)
			{			
				HandleException(ex, "Update Profile Error", true, HandleExceptionType.ShowAlert);
			}
			finally
			{
				IsBusy = false;
			}
		}

		[RelayCommand]
		private async Task UpdateProfile()
		{
			
			if (!AreAllFieldsValid())
			{
				// The event receives only the fields that failed; the update is not sent.
				FailedValidation?.Invoke(
						this,
						new FailedValidationEventArgs(ValidatableObjects.Where(x => !x.IsValid).ToList()));
				
				return;
			}

			await DoUpdateProfile();
		}

		[RelayCommand]
		async Task Cancel()
		{
			await Close();
		}

		public async Task DoUpdateProfile()
		{
			try
			{
				IsBusy = true;
				
				var request = new Web.Umbraco.Mobile.ApiModels.ProfileUpdate()
				{
					Id = Account.Instance.Customer.Id,
					FirstName = FirstName.Value,
					LastName = LastName.Value,
					Email = EmailAddress.Value,
					Gender = Gender,
					BirthDate = DateOfBirth,
					PostalCode = PostalCode.Value,
					Phone = Regex.Replace(PhoneNumber.Value, @"[^\d]", "")
				};

				await Account.Instance.UpdateProfileAsync(request);

				WeakReferenceMessenger.Default.Send(new RefreshMessage(RefreshFlag.ProfileEdited));

				await Close();
			}
			catch (RestAuthException rae)
			{
				const string TITLE = "Error Updating Profile";
				const string MESSAGE = "Invalid password provided.";
				SetViewModelException(rae, TITLE, MESSAGE);
				ShowAlert(TITLE, MESSAGE, "OK");
			}
			catch (Exception e)
			{
				HandleException(e, "Error Updating Profile", false, HandleExceptionType.ShowAlert);
			}
			finally
			{
				IsBusy = false;
			}
		}

		private bool AreAllFieldsValid()
		{
			try
			{
				foreach (var validatableObject in _validatableObjects)
				{
					// Errors from earlier attempts are removed so that each run reflects only the
					// current values.
					validatableObject?.ClearErrors();
				}

				// One request object is reused: Type and Object are reset before each Validate
				// call, and each field keeps only the first message returned.
				var request = new ValidationRequest();

				request.Type = ValidationType.FirstName;
				request.Object = FirstName.Value;

				var result = Validation.Validate(request);

				if (!result.IsValid)
				{
					FirstName.AddError(result.Messages[0]);
				}

				request.Type = ValidationType.LastName;
				request.Object = LastName.Value;

				result = Validation.Validate(request);

				if (!result.IsValid)
				{
					LastName.AddError(result.Messages[0]);
				}

				// An email matching the loaded one skips the email and confirmation checks, so a
				// user who leaves the email alone need not fill in the confirmation.
				if (EmailAddress.Value != _resp.Data.Email)
				{
					request.Type = ValidationType.Email;
					request.Object = EmailAddress.Value;

					result = Validation.Validate(request);

					if (!result.IsValid)
					{
						EmailAddress.AddError(result.Messages[0]);
					}

					if (string.IsNullOrEmpty(ConfirmEmail.Value))
					{
						ConfirmEmail.AddError("Must enter Email Confirmation.");
					}

					// The comparison is case-sensitive, so a confirmation that differs only in
					// letter case is rejected.
					if (!EmailAddress.Value.Equals(ConfirmEmail.Value))
					{
						ConfirmEmail.AddError("New Email & Email Confirmation do not match");
					}
				}

				// An empty ZIP gets its own message; the validator runs only on a non-empty value.
				if (string.IsNullOrEmpty(PostalCode.Value))
				{
					PostalCode.AddError("Must enter ZIP Code.");
				}
				else
				{
					request.Type = ValidationType.ZipCode;
					request.Object = PostalCode.Value;

					result = Validation.Validate(request);

					if (!result.IsValid)
					{
						PostalCode.AddError(result.Messages[0]);
					}
				}

				if (string.IsNullOrEmpty(PhoneNumber.Value))
				{
					PhoneNumber.AddError("Must enter Phone Number.");
				}
				else
				{
					request.Type = ValidationType.PhoneNumber;
					// The validator sees the phone number as typed; non-digits are stripped only
					// when the update request is built.
					request.Object = PhoneNumber.Value;

					result = Validation.Validate(request);

					if (!result.IsValid)
					{
						PhoneNumber.AddError(result.Messages[0]);
					}
				}

				return _validatableObjects.Where(x => !x.IsValid).Count() == 0;
			}
			catch (Exception ex)
			{
				// Any exception is logged and the method returns false, including the one thrown
				// when the profile never loaded and _resp is null. The update is then not sent,
				// and FailedValidation still fires.
				MobileApp.Instance?.LogException(ex);
			}

			return false;
		}
	}
}
