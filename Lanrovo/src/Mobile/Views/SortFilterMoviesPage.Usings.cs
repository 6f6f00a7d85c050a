using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Views;
using InputKit.Shared.Validations;
using Microsoft.AppCenter.Crashes;
using TextAlignment = Microsoft.Maui.TextAlignment;

namespace Lanrovo.Mobile.Views
{
    public partial class SortFilterMoviesPage : TalvabexContentPage<SortFilterMoviesViewModel>
    {

    }
}
