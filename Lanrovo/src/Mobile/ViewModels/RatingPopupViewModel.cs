/*
 * Popup view model that holds an injected IPopupService in a readonly field and exposes no members
 * of its own.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.ViewModels
{
    public class RatingPopupViewModel : ObservableObject
    {
        readonly IPopupService _popupService;
        public RatingPopupViewModel(IPopupService popupService)
        {
            _popupService = popupService;
        }
    }
}
