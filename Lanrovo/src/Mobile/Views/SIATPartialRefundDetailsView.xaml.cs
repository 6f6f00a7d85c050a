namespace Lanrovo.Mobile.Views;

/// <summary>
/// The partial refunds of a food and drink order on its detail page.
/// </summary>
public partial class SIATPartialRefundDetailsView : TalvabexContentView
{
    public SIATPartialRefundDetailsView()
    {
        InitializeComponent();
    }
}
