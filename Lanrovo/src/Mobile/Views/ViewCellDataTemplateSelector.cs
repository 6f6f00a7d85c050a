using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public class ViewCellDataTemplateSelector : TypedDataTemplateSelectorBase
    {
        /// <summary>
        /// This variant requires an ITalvabexViewModel item and a ViewCell view, both checked at compile
        /// time.
        /// </summary>
        public void Register<TViewModelType, TViewType>()
            where TViewModelType : ITalvabexViewModel
            where TViewType : ViewCell
        {
            RegisterAny<TViewModelType, TViewType>();
        }

        /// <summary>
        /// This variant lets the item be any type, but the view must still be a ViewCell.
        /// </summary>
        public void RegisterAny<TViewModelType, TViewType>()
            where TViewType : ViewCell
        {
            AddMapping(typeof(TViewModelType), typeof(TViewType));
        }
    }
}
