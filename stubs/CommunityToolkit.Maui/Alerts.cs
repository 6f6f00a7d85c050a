// Stand-in for CommunityToolkit.Maui.Alerts (not served by NuGet here): a toast or snackbar shows its
// text by writing it out.
namespace CommunityToolkit.Maui.Alerts
{
    public class Toast
    {
        readonly string _text;

        Toast(string text) => _text = text;

        public static Toast Make(string text) => new(text);

        public Task Show(CancellationToken token = default)
        {
            Console.WriteLine($"Toast: {_text}");
            return Task.CompletedTask;
        }
    }

    public class Snackbar
    {
        readonly string _text;

        Snackbar(string text) => _text = text;

        public static Snackbar Make(string text) => new(text);

        public Task Show(CancellationToken token = default)
        {
            Console.WriteLine($"Snackbar: {_text}");
            return Task.CompletedTask;
        }
    }
}
