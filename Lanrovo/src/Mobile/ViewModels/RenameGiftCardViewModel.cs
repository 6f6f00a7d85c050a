/*
 * Drives the rename screen for an existing gift card passed in through Parameters. Prepare copies
 * the card and its current name into the single validatable field, so it must run before the
 * rename command, which dereferences GiftCard. The command validates the name locally and raises
 * FailedValidation on failure. On success it writes the new name onto the card, asks the customer
 * client to update it, and on a true result broadcasts the card and closes. A false result or any
 * thrown exception is shown as an alert instead.
 */
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services;
using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class RenameGiftCardViewModel : TalvabexViewModel<RenameGiftCardViewModel.Parameters>, ICloseOnSignOut
    {
        public class Parameters
        {
            public GiftCard GiftCard { get; set; }
        }

        /// <summary>
        /// The toolkit source generator turns this field into a public GiftCard property that
        /// raises change notifications.
        /// </summary>
        [ObservableProperty]
        private GiftCard giftCard;

        private List<ValidatableObject<string>> _validatableObjects = new List<ValidatableObject<string>>();
        private ValidatableObject<string> _giftCardName = new ValidatableObject<string>();

        public event EventHandler<FailedValidationEventArgs> FailedValidation;

        public IReadOnlyList<ValidatableObject<string>> ValidatableObjects => _validatableObjects;

        public ValidatableObject<string> GiftCardName => _giftCardName;

        private readonly ICustomerClient _customerClient;

        public RenameGiftCardViewModel(ICustomerClient customerClient)
        {
            this._customerClient = customerClient;

            Title = "Rename Gift Card";
            InAppMessagePageName = "RegisterGiftCard";
            _validatableObjects.Add(GiftCardName);
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves GiftCard unset and the name field untouched.
            if (parameter != null)
            {
                GiftCard = parameter.GiftCard;
                GiftCardName.Value = GiftCard.Name;
            }
        }

        /// <summary>
        /// Follows the same pattern as registration but checks only the name: errors are cleared
        /// first, and the first message of a failed response is attached.
        /// </summary>
        private bool AreAllFieldsValid()
        {
            foreach (var validatableObject in _validatableObjects)
            {
                validatableObject.ClearErrors();
            }

            ValidationRequest validationRequest = new ValidationRequest()
            {
                Type = ValidationType.GiftCardName,
                Object = GiftCardName.Value
            };
            ValidationResponse validationResponse = Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(validationRequest);
            if (!validationResponse.IsValid)
            {
                GiftCardName.AddError(validationResponse.Messages[0]);
            }
            int count = _validatableObjects.Where(x => !x.IsValid).Count();
            return count == 0;
        }

        [RelayCommand]
        private async Task RenameGiftCard()
        {
            // Validation runs before the try block, so an exception from the validator is not
            // turned into an alert.
            if (!AreAllFieldsValid())
            {
                if (FailedValidation != null)
                {
                    var invalidFields = ValidatableObjects.Where(x => !x.IsValid).ToList();
                    FailedValidation(this, new FailedValidationEventArgs(invalidFields));
                }
                return;
            }

            try
            {
                // The name is written onto the shared GiftCard object before the server call, so
                // the local object keeps the new name even if the update returns false or throws.
                GiftCard.Name = GiftCardName.Value;
                bool renamedGiftCard = (await _customerClient.UpdateGiftCard(Account.Instance.Customer.Id, GiftCard.Name, GiftCard.Number)).Data;
                if (renamedGiftCard)
                {
                    GiftCardUpdateMessage message = new GiftCardUpdateMessage(GiftCard);
                    WeakReferenceMessenger.Default.Send(message);
                    await Close();
                    return;
                }
                // Routes a false result through the catch below, so both failure paths show the
                // same alert, here carrying this message.
                throw new Exception("Unable to rename gift card. Try Again");
            }
            catch (Exception ex)
            {
                const string title = "Rename Gift Card Error";
                const string ok = "OK";
                
                string message = string.Empty;
                if (ex.Message != null)
                {
                    message = ex.Message;
                }

                ShowAlert(title, message, ok);
                
            }            
        }
        /// <summary>
        /// Closes the screen without validating or sending anything.
        /// </summary>
        [RelayCommand]
        private async Task CloseRenameGiftCard()
        {
            await Close();
        }
    }
}
