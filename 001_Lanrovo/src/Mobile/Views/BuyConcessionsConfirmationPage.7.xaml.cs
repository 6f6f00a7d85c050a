using Lanrovo.Mobile.Constants;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Shared.Resx;
using Mopups.Services;
using FFImageLoading.Maui;
using Lanrovo.Mobile.Helpers.Tealium;
using Lanrovo.Core.Tealium;
using Lanrovo.Core;
using Lanrovo.Shared.Models.Concessions;
using Lanrovo.Shared.Models.Member;

namespace Lanrovo.Mobile.Views;

public partial class BuyConcessionsConfirmationPage : TalvabexContentPage<BuyConcessionsConfirmationViewModel>
{

}
