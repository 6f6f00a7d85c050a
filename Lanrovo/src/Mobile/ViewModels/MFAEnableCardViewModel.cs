/*
 * Shows a 2FA invitation card only to a signed-in customer whose profile says they are not
 * enrolled. Prepare stores the enrollment parameters, and the command passes them on unchanged to
 * the enrollment screen. While initialized, the card listens for enrollment-change messages so it
 * can re-evaluate whether it is visible.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Card on the purchase confirmations inviting a signed-in customer without 2FA to enable it; the
/// enrollment runs the completion handler its parameter carries.
/// </summary>
public partial class MFAEnableCardViewModel : TalvabexViewModel<MFAEnableCardViewModel.Parameter>
{
    MFAEnrollmentViewModel.Parameters _enrollmentParameters;

    /// <summary>
    /// Comparing with false also hides the card when the customer or its enrollment flag is null,
    /// not only when the customer is enrolled.
    /// </summary>
    public bool ShowMFAEnableCard => Account.Instance.IsLoggedIn && Account.Instance.Customer?.MFAEnrolled == false;
    public string HeaderText => "Protect your account";
    public string MessageText => "Add two-factor authentication so only your devices can sign in to your account.";
    public string ButtonText => "Enable 2FA";

    public override async Task Initialize()
    {
        await base.Initialize();
        WeakReferenceMessenger.Default.Register<MFAEnrollmentChangedMessage>(this, (r, m) => OnPropertyChanged(nameof(ShowMFAEnableCard)));
    }

    public override void Stop()
    {
        base.Stop();
        // UnregisterAll drops the enrollment-change handler registered in Initialize, so a stopped
        // card no longer raises property changes.
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    public override void Prepare(Parameter parameter) => _enrollmentParameters = parameter?.MFAEnrollmentViewModelParameters;

    [RelayCommand]
    Task EnableMFA() => Navigate<MFAEnrollmentViewModel, MFAEnrollmentViewModel.Parameters>(_enrollmentParameters, true);

    public class Parameter
    {
        public MFAEnrollmentViewModel.Parameters MFAEnrollmentViewModelParameters { get; set; }
    }
}
