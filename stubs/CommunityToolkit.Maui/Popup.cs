// Stand-in for the CommunityToolkit.Maui popup (not served by NuGet here): a popup is shown as a modal
// page over the current page and its awaited task returns the result it closes with.
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui.Views
{
    /// <summary>A view shown over the current page until it closes with a result.</summary>
    public class Popup : ContentView
    {
        ContentPage _host;
        TaskCompletionSource<object> _result;

        public bool CanBeDismissedByTappingOutsideOfPopup { get; set; } = true;

        public event EventHandler<PopupOpenedEventArgs> Opened;

        internal async Task<object> ShowAsync(INavigation navigation)
        {
            _result = new TaskCompletionSource<object>();
            _host = new PopupHostPage(this);
            await navigation.PushModalAsync(_host, false);
            Opened?.Invoke(this, new PopupOpenedEventArgs());
            return await _result.Task;
        }

        public Task CloseAsync(object result = null, CancellationToken token = default) => CloseAsync(result, false, token);

        internal async Task CloseAsync(object result, bool dismissed, CancellationToken token)
        {
            var host = _host;
            if (host is null)
                return;
            _host = null;
            if (host.Navigation.ModalStack.LastOrDefault() == host)
                await host.Navigation.PopModalAsync(false);
            await OnClosed(result, dismissed, token);
            _result.TrySetResult(result);
        }

        protected virtual Task OnClosed(object result, bool wasDismissedByTappingOutsideOfPopup, CancellationToken token = default)
            => Task.CompletedTask;
    }

    /// <summary>The modal page a popup is shown in; Back counts as a tap outside the popup.</summary>
    sealed class PopupHostPage : ContentPage
    {
        readonly Popup _popup;

        public PopupHostPage(Popup popup)
        {
            _popup = popup;
            Content = popup;
        }

        protected override bool OnBackButtonPressed()
        {
            if (_popup.CanBeDismissedByTappingOutsideOfPopup)
                _ = _popup.CloseAsync(null, true, default);
            return true;
        }
    }

    public static class PopupExtensions
    {
        /// <summary>Shows the popup over the page and returns the result it closes with.</summary>
        public static Task<object> ShowPopupAsync(this Page page, Popup popup) => popup.ShowAsync(page.Navigation);
    }
}

namespace CommunityToolkit.Maui
{
    sealed class PopupService : IPopupService
    {
        internal static readonly Dictionary<Type, Type> PopupTypes = new();
        readonly IServiceProvider _services;

        public PopupService(IServiceProvider services) => _services = services;

        public Task<object> ShowPopupAsync<TViewModel>()
        {
            var popup = (Popup)_services.GetRequiredService(PopupTypes[typeof(TViewModel)]);
            popup.BindingContext = _services.GetRequiredService<TViewModel>();
            var page = Application.Current.Windows[0].Page;
            return page.ShowPopupAsync(popup);
        }
    }

    public static class ServiceCollectionExtensions
    {
        /// <summary>Registers a page with its view model; both share the one lifetime.</summary>
        public static IServiceCollection AddSingleton<TView, TViewModel>(this IServiceCollection services)
            where TView : BindableObject
            where TViewModel : class, System.ComponentModel.INotifyPropertyChanged
        {
            return ServiceCollectionServiceExtensions.AddSingleton<TViewModel>(ServiceCollectionServiceExtensions.AddSingleton<TView>(services));
        }

        public static IServiceCollection AddTransient<TView, TViewModel>(this IServiceCollection services)
            where TView : BindableObject
            where TViewModel : class, System.ComponentModel.INotifyPropertyChanged
        {
            return ServiceCollectionServiceExtensions.AddTransient<TViewModel>(ServiceCollectionServiceExtensions.AddTransient<TView>(services));
        }

        /// <summary>Registers the popup and its view model; both are made anew for each showing.</summary>
        public static IServiceCollection AddTransientPopup<TPopup, TViewModel>(this IServiceCollection services)
            where TPopup : Popup
            where TViewModel : class
        {
            PopupService.PopupTypes[typeof(TViewModel)] = typeof(TPopup);
            services.TryAddSingleton<IPopupService, PopupService>();
            return services.AddTransient<TPopup>().AddTransient<TViewModel>();
        }

        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
        {
            builder.Services.TryAddSingleton<IPopupService, PopupService>();
            return builder;
        }
    }
}
