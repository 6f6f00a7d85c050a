using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages;

/// <summary>
/// Message sent when the user was enrolled into or out of MFA.
/// </summary>
public class MFAEnrollmentChangedMessage(bool isMFAEnrolled) : ValueChangedMessage<bool>(isMFAEnrolled)
{
    /// <summary>
    /// This is set to true if they were enrolled in MFA, false otherwise.
    /// </summary>
    public bool IsMFAEnrolled { get; protected set; } = isMFAEnrolled;
}
