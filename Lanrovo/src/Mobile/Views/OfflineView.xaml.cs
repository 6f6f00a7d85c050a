/*
 * Offline content view that gets its view model only through SetVM, not at construction.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public partial class OfflineView : ContentView
    {
        OfflineViewModel VM;
        public OfflineView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the view model and makes it the binding context, so bindings resolve only after
        /// this call.
        /// </summary>
        public void SetVM(OfflineViewModel vm)
        {
            VM = vm;

            BindingContext = VM;
        }
    }
}
