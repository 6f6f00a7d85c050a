/*
 * Code-behind for a list cell whose constructor loads its XAML-defined layout.
 */
namespace Lanrovo.Mobile.Views;

public partial class MovieVRItemTemplate : ViewCell
{
    public MovieVRItemTemplate()
    {
       InitializeComponent();
    }
}
