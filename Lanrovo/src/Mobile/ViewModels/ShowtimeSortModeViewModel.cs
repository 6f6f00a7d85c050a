using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Declares no members of its own; all behaviour comes from TalvabexViewModel.
    /// </summary>
    public class ShowtimeSortModeViewModel : TalvabexViewModel
    {
    }
}
