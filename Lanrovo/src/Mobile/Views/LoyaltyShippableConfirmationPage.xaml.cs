using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Lanrovo.Mobile.CustomElements;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltyShippableConfirmationPage : TalvabexContentPage<LoyaltyShippableConfirmationViewModel>
{
    /// <summary>
    /// Binds to LoyaltyShippableConfirmationViewModel through the TalvabexContentPage type
    /// argument, matching x:TypeArguments in XAML.
    /// </summary>
    public LoyaltyShippableConfirmationPage()
    {
        // Must run first; it builds the XAML tree and its bindings.
        InitializeComponent();
    }
}
