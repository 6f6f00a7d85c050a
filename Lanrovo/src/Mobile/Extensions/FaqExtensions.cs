/*
 * Wraps an API FAQ entry in a new view model that starts collapsed.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Extensions
{
    public static class FaqExtensions
    {
        public static FAQViewModel ToFAQViewModel(this Faq faq)
        {
            return new FAQViewModel
            {
                Faq = faq,
                IsExpanded = false
            };
        }
    }
}
