/*
 * Loads the signed-in customer's verified two-factor devices into a bindable collection and
 * reloads that list whenever an MFADeviceRemovedMessage arrives on the default weak-reference
 * messenger. Initialize does the first load, and TryAgainCommand runs the same LoadData again
 * after a failure. LoadData toggles IsBusy and ShowTryAgain, swaps in a new collection and raises
 * change notifications for the derived properties. Stop removes the messenger registration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels;

public partial class MFAManageDevicesViewModel : TalvabexViewModel
{
    private readonly ICustomerClient _customerClient;

    public MFAManageDevicesViewModel(ICustomerClient customerClient)
    {
        _customerClient = customerClient;

        Title = "Manage Approved Devices";

        // The registration lasts until Stop calls UnregisterAll, and each removal message reloads
        // the whole list rather than removing one item.
        WeakReferenceMessenger.Default.Register<MFADeviceRemovedMessage>(this, OnDeviceRemoved);

        TryAgainCommand = SetupAsyncCommand(LoadData);
    }

    private async void OnDeviceRemoved(object recipient, MFADeviceRemovedMessage message)
    {
        await LoadData();
    }

    /// <summary>
    /// A null collection yields null &gt; 0, which is false, so both null and empty count as having
    /// no devices.
    /// </summary>
    public bool HasVerifiedDevices => VerifiedDevices?.Count > 0;

    public string DescriptionMessage => HasVerifiedDevices ?
        "Manage Your List of Approved Devices for Two-Factor Authentication."
        : "You don't have any devices currently authorized with two factor authentication.";

    /// <summary>
    /// The generated VerifiedDevices property also notifies HasVerifiedDevices and
    /// DescriptionMessage, so the description text follows the collection.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasVerifiedDevices))]
    [NotifyPropertyChangedFor(nameof(DescriptionMessage))]
    private ObservableRangeCollection<VerifiedDeviceViewModel> _verifiedDevices = new ObservableRangeCollection<VerifiedDeviceViewModel>();

    public override async Task Initialize()
    {
        await base.Initialize();
        await LoadData();
    }

    public override void Stop()
    {
        base.Stop();

        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    private async Task LoadData()
    {
        try
        {
            ShowTryAgain = false;

            IsBusy = true;
            var response = await _customerClient.GetVerifiedDevices(Account.Instance.Customer.Id);
            // Runs only after the fetch returns, so if GetVerifiedDevices throws, the previous
            // list stays on screen.
            VerifiedDevices.Clear();

            if (response.Data is not null)
            {
                // A new collection instance replaces the old one, so bindings pick up the change
                // through the property notification rather than through collection events.
                VerifiedDevices = new ObservableRangeCollection<VerifiedDeviceViewModel>(VerifiedDeviceViewModel.ToViewModels(response.Data));
            }
            else
            {
                VerifiedDevices = new ObservableRangeCollection<VerifiedDeviceViewModel>();
            }

            RaisePropertyChanged(nameof(HasVerifiedDevices));
            RaisePropertyChanged(nameof(DescriptionMessage));
            RaisePropertyChanged(nameof(VerifiedDevices));
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
            MobileApp.Instance.TraceError(nameof(MFAManageDevicesViewModel), ex.ToString());

            // Shows the retry option, and TryAgainCommand calls LoadData, which hides it again at
            // the start.
            ShowTryAgain = true;
        }
        finally
        {
            IsBusy = false;
        }
    }
}
