using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<BuyConcessionsConfirmationViewModel>
{
    
}
