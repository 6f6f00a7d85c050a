/*
 * Result of a text prompt: whether it was confirmed, plus the entered text.
 */
namespace Lanrovo.Mobile.Services;

public class InputResponse
{
        public bool Ok { get; set; }

        public string Text { get; set; }
}
