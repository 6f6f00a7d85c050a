using Lanrovo.Mobile.Constants;
using Lanrovo.Mobile.ViewModels;
using Mopups.Services;
using FFImageLoading.Maui;

namespace Lanrovo.Mobile.Views;

public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<BuyConcessionsConfirmationViewModel>
{

}
