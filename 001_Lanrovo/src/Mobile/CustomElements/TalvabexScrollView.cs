using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements;

/// <summary>
/// ScrollView subclass that adds nothing to the base control.
/// </summary>
public class TalvabexScrollView : ScrollView
{
    public TalvabexScrollView() : base()
    {
    }

}
