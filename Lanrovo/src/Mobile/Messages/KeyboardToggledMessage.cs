using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Lanrovo.Mobile.Messages
{
    /// <summary>
    /// The Parameters fields are copied onto the message, so receivers can read them directly.
    /// Value still holds the Parameters object.
    /// </summary>
    public class KeyboardToggledMessage : ValueChangedMessage<KeyboardToggledMessage.Parameters>
    {
        public bool IsDisplayed { get; }
        public double KeyboardHeight { get; }

        /// <summary>
        /// A null Parameters throws a NullReferenceException at the first copy below.
        /// </summary>
        public KeyboardToggledMessage(Parameters keymsgParams) : base(keymsgParams)
        {
            IsDisplayed = keymsgParams.IsDisplayed;
            KeyboardHeight = keymsgParams.KeyboardHeight;
        }

        /// <summary>
        /// Represents whether the keyboard is displayed and its height.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Determines whether the keyboard is displayed.
            /// </summary>
            public bool IsDisplayed { get; }
            /// <summary>
            /// The height of the keyboard.
            /// </summary>
            public double KeyboardHeight { get; }

            /// <summary>
            /// Constructor of Parameters.
            /// </summary>
            /// <param name="isDisplayed">Boolean indicating whether or not the keyboard is displayed.</param>
            /// <param name="height">The height of the keyboard.</param>
            public Parameters(bool isDisplayed, double height)
            {
                // Both are get-only, so a Parameters instance never changes after construction.
                IsDisplayed = isDisplayed;
                KeyboardHeight = height;
            }
        }
    }
}
