/*
 * Wraps a single Faq for display, with an observable expanded flag alongside the entry.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.ViewModels
{

    public partial class FAQViewModel : TalvabexViewModel
    {
        [ObservableProperty]
        private Faq _faq;
        [ObservableProperty]
        private bool _isExpanded;

        public FAQViewModel()
        {
        }
    }
}
