/*
 * Tabbed page base whose view model is its BindingContext. Setting ViewModel also copies the
 * model's Title and then calls the OnViewModelSet hook. The generic subclass gives the view model
 * its type and forwards OnAppearing to it.
 */
using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class TalvabexTabbedNavPage : TabbedPage, ITalvabexView
    {
        public ITalvabexViewModel? ViewModel
        {
            get => BindingContext as ITalvabexViewModel;
            set
            {
                BindingContext = value;
                Title = value!.Title;
                OnViewModelSet();
            }
        }

        public event EventHandler? PageReselected;

        public TalvabexTabbedNavPage() { }

        public virtual void ApplyTheme(AppTheme theme) { }

        protected virtual void OnViewModelSet() { }

        public virtual void Stop() { }

        public virtual void SendPageReselected()
        {
            PageReselected?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TalvabexTabbedNavPage<TViewModel> : TalvabexTabbedNavPage, ITalvabexView<TViewModel>
        where TViewModel : class, ITalvabexViewModel
    {
        public new TViewModel? ViewModel
        {
            // Null when the binding context is not a TViewModel.
            get => base.ViewModel as TViewModel;
            set => base.ViewModel = value;
        }

        public TalvabexTabbedNavPage() { }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Skipped when no view model of this type is set.
            ViewModel?.OnAppearing();
        }
    }
}
