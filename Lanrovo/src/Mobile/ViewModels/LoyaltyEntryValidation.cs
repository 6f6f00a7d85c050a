using Lanrovo.Mobile.Validation;
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Field checks shared by the reward entry forms (sweepstakes entry, shipping address).
/// </summary>
public static class LoyaltyEntryValidation
{
    /// <summary>
    /// Clears the field's errors, checks its value with the given rule and records the rule's
    /// message when it fails; true when the value passed.
    /// </summary>
    public static bool Check(this ValidatableObject<string> field, ValidationType type)
    {
        field.ClearErrors();
        var result = global::Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation.Validate(new ValidationRequest { Type = type, Object = field.Value });
        if (!result.IsValid)
        {
            field.AddError(result.Messages.FirstOrDefault() ?? "Please check this field.");
        }
        return result.IsValid;
    }
}
