using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public class ViewDataTemplateSelector : TypedDataTemplateSelectorBase
    {
        /// <summary>
        /// This variant requires an ITalvabexViewModel item and a View, both checked at compile time.
        /// </summary>
        public void Register<TViewModelType, TViewType>()
            where TViewModelType : ITalvabexViewModel
            where TViewType : View
        {
            RegisterAny<TViewModelType, TViewType>();
        }

        /// <summary>
        /// This variant lets the item be any type, such as an API model, but the view must still be
        /// a View.
        /// </summary>
        public void RegisterAny<TViewModelType, TViewType>()
            where TViewType : View
        {
            AddMapping(typeof(TViewModelType), typeof(TViewType));
        }
    }
}
