// The app's text resources sit in this namespace; the models import it, though no text is read
// from it yet.
namespace Lanrovo.Mobile.Resources.Text
{
}
