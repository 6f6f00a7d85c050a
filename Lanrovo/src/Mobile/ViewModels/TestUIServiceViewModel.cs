using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Calls each dialog of the user interaction service and reports what the user answered.
/// </summary>
public partial class TestUIServiceViewModel : TalvabexViewModel
{
    readonly IUserInteraction _userInteraction;

    public TestUIServiceViewModel(IUserInteraction userInteraction)
    {
        _userInteraction = userInteraction;
    }

    [RelayCommand]
    Task TestAlert() => _userInteraction.AlertAsync("This is a test alert.", "Alert");

    [RelayCommand]
    async Task TestSecure()
    {
        var response = await _userInteraction.SecureInputAsync("Enter a secret", "Secret", "Secure Input");
        // Only the length is shown, so the secret itself never appears on screen.
        var message = response?.Ok == true
            ? $"You entered {response.Text?.Length ?? 0} characters."
            : "Secure input was cancelled.";
        await _userInteraction.AlertAsync(message, "Secure Input");
    }

    [RelayCommand]
    async Task TestConfirm()
    {
        var confirmed = await _userInteraction.ConfirmAsync("Do you want to continue?", "Confirm", "Yes", "No");
        await _userInteraction.AlertAsync(confirmed ? "You answered Yes." : "You answered No.", "Confirm");
    }
}
