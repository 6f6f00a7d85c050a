namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Sign-in prompt on the movie-club confirmation for a signed-out customer.
    /// </summary>
    public class SignedOutUserSubscriptionViewModel : SignedOutUserViewModel
    {
        public string Message => $"Sign in to see and manage your {ProgramName} membership.";
    }
}
