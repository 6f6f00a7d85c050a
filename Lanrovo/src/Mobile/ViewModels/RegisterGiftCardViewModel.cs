/*
 * Drives the gift card registration screen, which has two validatable string fields, name and
 * number. Both fields are listed in _validatableObjects so that validation and error reporting can
 * loop over them together. The register command first validates both fields locally; on failure it
 * raises FailedValidation with the invalid fields and stops. Otherwise it calls the customer
 * client, broadcasts the returned card through WeakReferenceMessenger and records an analytics
 * event. Any exception thrown inside the command goes to HandleException, and ClearFields resets
 * values and errors so the form can be reused.
 */
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class RegisterGiftCardViewModel : TalvabexViewModel, ICloseOnSignOut
    {
        /// <summary>
        /// The constructor adds both fields to this list. AreAllFieldsValid counts invalid entries
        /// across it, so a new field must also be added here to take part in validation.
        /// </summary>
        private List<ValidatableObject<string>> _validatableObjects = new List<ValidatableObject<string>>();
        private ValidatableObject<string> _giftCardName = new ValidatableObject<string>();
        private ValidatableObject<string> _giftCardNumber = new ValidatableObject<string>();

        public event EventHandler<FailedValidationEventArgs> FailedValidation;

        public IReadOnlyList<ValidatableObject<string>> ValidatableObjects => _validatableObjects;

        public ValidatableObject<string> GiftCardName => _giftCardName;

        public ValidatableObject<string> GiftCardNumber => _giftCardNumber;

        public string Directions => "Enter the Lanrovo Gift Card number and name below. All fields required.";

        private readonly ICustomerClient _customerClient;

        public RegisterGiftCardViewModel()
        {
            this._customerClient = ServiceHelper.GetService<ICustomerClient>();

            Title = "Register Gift Card";
            InAppMessagePageName = "RegisterGiftCard";
            _validatableObjects.Add(GiftCardName);
            _validatableObjects.Add(GiftCardNumber);
            AutoTrackTealiumPageView = true;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            Analytics.MeasureScreen(AnalyticsScreenNames.RegisterGiftCard);
        }

        public void ClearFields()
        {
            GiftCardName.Value = string.Empty;
            GiftCardName.ClearErrors();
            GiftCardNumber.Value = string.Empty;
            GiftCardNumber.ClearErrors();
        }

        [RelayCommand]
        private async Task RegisterGiftCard()
        {
            try
            {
                if (!AreAllFieldsValid())
                {
                    // The event is raised only when a handler is attached; with no subscriber, the
                    // fields keep their error messages and the command simply returns.
                    if (FailedValidation != null)
                    {
                        var invalidFields = ValidatableObjects.Where(x => !x.IsValid).ToList();
                        FailedValidation(this, new FailedValidationEventArgs(invalidFields));
                    }
                    return;
                }

                // The awaited response's Data is wrapped in a message and sent to any registered
                // recipients. The customer Id is read from the shared Account instance, so
                // Account.Instance.Customer must be set by this point.
                GiftCardAddMessage message = new GiftCardAddMessage((await _customerClient.RegisterGiftCardV2Async(Account.Instance.Customer.Id, GiftCardName.Value, GiftCardNumber.Value)).Data);
                WeakReferenceMessenger.Default.Send(message);               
                var dictionary = new Dictionary<string, string>
                {{"Action", "Save|Add Gift Card"}};
                // Analytics is recorded only after the call and the send succeed; an exception in
                // either skips straight to the catch.
                Analytics.MeasureEvent(AnalyticsActions.ClickedEvent, dictionary);
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Clears every field's errors first so messages from an earlier attempt don't linger, then
        /// validates number and name separately. Only the first message of each failed response is
        /// kept. The result is true only when no listed object is invalid: for example, a bad
        /// number and a good name give a count of 1 and return false.
        /// </summary>
        private bool AreAllFieldsValid()
        {
            foreach (var validatableObject in _validatableObjects)
            {
                validatableObject.ClearErrors();
            }

            ValidationRequest validationRequest = new ValidationRequest()
            {
                Type = ValidationType.GiftCardNumber,
                Object = GiftCardNumber.Value
            };
            ValidationResponse validationResponse = Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(validationRequest);
            if (!validationResponse.IsValid)
            {
                GiftCardNumber.AddError(validationResponse.Messages[0]);
            }

            // The same request object is reused; only Type and Object change for the name check.
            validationRequest.Type = ValidationType.GiftCardName;
            validationRequest.Object = GiftCardName.Value;
            validationResponse = Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(validationRequest);
            if (!validationResponse.IsValid)
            {
                GiftCardName.AddError(validationResponse.Messages[0]);
            }
            int count = _validatableObjects.Where(x => !x.IsValid).Count();
            return count == 0;
        }
    }
}
