/*
 * Backs a popup that asks for a secret value, holding its display texts and a validatable entry
 * whose sole rule is that it is not empty.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Validation;

namespace Lanrovo.Mobile.ViewModels;

public partial class SecureInputPopupViewModel : ObservableObject
{
    public SecureInputPopupViewModel()
    {
    }

    [ObservableProperty]
    string _message = default!;

    [ObservableProperty]
    string _entryTitle = default!;

    [ObservableProperty]
    string _dialogTitle = default!;

    [ObservableProperty]
    string _initialText = default!;

    [ObservableProperty]
    string _placeholderText = default!;

    public ValidatableObject<string> SecureEntry => _secureEntry;

    [ObservableProperty]
    string _okText = "OK";

    [ObservableProperty]
    string _cancelText = "Cancel";

    /// <summary>
    /// Created once, so SecureEntry always returns the same object.
    /// </summary>
    readonly ValidatableObject<string> _secureEntry = new ValidatableObject<string>();

    /// <summary>
    /// Errors are cleared first so repeated calls don't pile up; a null or empty value adds one
    /// message naming EntryTitle, e.g. "Must enter Password to proceed."
    /// </summary>
    public void PerformValidation()
    {
        SecureEntry.ClearErrors();
        if (string.IsNullOrEmpty(SecureEntry.Value))
        {
            SecureEntry.AddError($"Must enter {EntryTitle} to proceed.");
        }
    }
}
