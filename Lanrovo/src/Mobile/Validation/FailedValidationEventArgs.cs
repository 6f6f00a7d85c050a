 /*
  * Event data for a failed validation pass, carrying the failing string validatables and, for
  * convenience, the first of them.
  */
 namespace Lanrovo.Mobile.Validation;

public class FailedValidationEventArgs : EventArgs
{
    public IReadOnlyList<ValidatableObject<string>> FailedValidations { get; protected set; }
    public ValidatableObject<string> FirstFailedValidation { get; protected set; }

    public FailedValidationEventArgs(IReadOnlyList<ValidatableObject<string>> failedValidations)
    {
        FailedValidations = failedValidations;
        // A null list leaves this null, but an empty list makes First throw.
        FirstFailedValidation = failedValidations?.First();
    }
}
