/*
 * Builds views for view models by naming convention. The view type is derived from the view
 * model's type name and created through the service provider, then paired with a view model
 * resolved through ServiceHelper, which may be prepared with a parameter and initialized.
 * CreatePage and CreateContentView check what kind of view was made and wrap any failure in an
 * exception naming the view model. CreateNavigationPage hooks Popped so that popped pages are
 * stopped through CleanupView on the main thread.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Views;
using Lanrovo.Mobile.Utilities;
using Microsoft.Maui.ApplicationModel;

namespace Lanrovo.Mobile.Services
{
	public class TalvabexViewCreator : ITalvabexViewCreator
	{
		private ITalvabexTracer _tracer;
		private IServiceProvider _serviceProvider;

		public TalvabexViewCreator(ITalvabexTracer tracer, IServiceProvider serviceProvider)
		{
			_tracer = tracer;
			_serviceProvider = serviceProvider;
		}

		public Page CreatePage<TViewModel>(bool inModalNavigation = false, bool initialize = true)
			where TViewModel : class, ITalvabexViewModel
		{
			try
			{
				ITalvabexView view = CreateView<TViewModel>(inModalNavigation, initialize);
				if (!(view is Page))
				{
					throw new Exception($"View {view.GetType().Name} associated with {typeof(TViewModel).Name} type is not a Page.");
				}

				var page = (Page)view;
				// An empty back-button title means the back button of any page pushed on top of
				// this one shows no text.
				NavigationPage.SetBackButtonTitle(page, string.Empty);
				return page;
			}
			catch (Exception ex)
			{
				// This also catches a missing view: when no page type is found, CreateView fails
				// on assigning ViewModel, and that error is wrapped here.
				throw new Exception("Error creating Page for " + typeof(TViewModel).Name + ". See inner exception for details.", ex);
			}
		}

		public Page CreatePage<TViewModel, TParameter>(TParameter parameter, bool inModalNavigation = false, bool initialize = true) where TViewModel : class, ITalvabexViewModel<TParameter>
		{
			try
			{
				ITalvabexView view = CreateView<TViewModel, TParameter>(parameter, inModalNavigation, initialize);
				if (!(view is Page))
				{
					throw new Exception($"View {view.GetType().Name} associated with {typeof(TViewModel).Name} type is not a Page.");
				}

				var page = (Page)view;
				NavigationPage.SetBackButtonTitle(page, string.Empty);
				return page;
			}
			catch (Exception ex)
			{
				throw new Exception("Error creating Page for " + typeof(TViewModel).Name + ". See inner exception for details.", ex);
			}
		}

		public ContentView CreateContentView<TViewModel>() where TViewModel : class, ITalvabexViewModel
		{
			try
			{
				ITalvabexView view = CreateView<TViewModel>(false);
				if (!(view is ContentView))
				{
					throw new Exception($"View {view.GetType().Name} associated with {typeof(TViewModel).Name} type is not a ContentView.");
				}
				return (ContentView)view;
			}
			catch (Exception ex)
			{
				throw new Exception("Error creating ContentView for " + typeof(TViewModel).Name + ". See inner exception for details.", ex);
			}
		}

		public ContentView CreateContentView<TViewModel, TParameter>(TParameter parameter) where TViewModel : class, ITalvabexViewModel<TParameter>
		{
			try
			{
				ITalvabexView view = CreateView<TViewModel, TParameter>(parameter, false);
				if (!(view is ContentView))
				{
					throw new Exception($"View {view.GetType().Name} associated with {typeof(TViewModel).Name} type is not a ContentView.");
				}
				return (ContentView)view;
			}
			catch (Exception ex)
			{
				throw new Exception("Error creating ContentView for " + typeof(TViewModel).Name + ". See inner exception for details.", ex);
			}
		}

		ITalvabexView CreateView<TViewModel>(bool inModalNavigation = false, bool initialize = true) where TViewModel : class, ITalvabexViewModel
		{
			var view = GetContentPageForViewModelType(typeof(TViewModel));
			// The view is created before the view model, and the view model comes from
			// ServiceHelper rather than _serviceProvider.
			var viewModel = ServiceHelper.GetService<TViewModel>();
			viewModel.InModalNavigation = inModalNavigation;
			view.ViewModel = viewModel;

			if (initialize)
			{
				viewModel.Initialize();
			}

			return view;
		}

		ITalvabexView CreateView<TViewModel, TParameter>(TParameter parameter, bool inModalNavigation = false, bool initialize = true) where TViewModel : class, ITalvabexViewModel<TParameter>
		{
			var view = GetContentPageForViewModelType(typeof(TViewModel));
			var viewModel = ServiceHelper.GetService<TViewModel>();
			viewModel.InModalNavigation = inModalNavigation;
			// Prepare runs before the view model is attached and before Initialize, so the
			// parameter is already set when Initialize runs.
			viewModel.Prepare(parameter);
			view.ViewModel = viewModel;

			if (initialize)
			{
				viewModel.Initialize();
			}

			return view;
		}

		ITalvabexView GetContentPageForViewModelType(Type viewModelType)
		{
			try
			{
				Type pageType = GetPageTypeForViewModel(viewModelType);
				// An unknown page type throws here and is turned into null; a page that does not
				// implement ITalvabexView also yields null, through the as cast.
				return ActivatorUtilities.CreateInstance(_serviceProvider, pageType) as ITalvabexView;
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error creating Page: pageType. Error: " + ex.Message);
				return null;
			}
		}

		Type GetPageTypeForViewModel(Type viewModelType)
		{
			string viewModelName = viewModelType?.AssemblyQualifiedName;
			// For a view model named Lanrovo.Mobile.ViewModels.MovieDetailViewModel, the text up
			// to the last "ViewModel" is Lanrovo.Mobile.ViewModels.MovieDetail, which also drops
			// the assembly part of the qualified name when that part has no "ViewModel". Adding
			// Page and swapping the namespace then gives Lanrovo.Mobile.Views.MovieDetailPage.
			string pageName = viewModelName?.Substring(0, viewModelName.LastIndexOf("ViewModel")) + "Page";
			// Given a name without an assembly, Type.GetType searches only the calling assembly
			// and the core library, so the page must sit in the same assembly as this code, or
			// null results.
			Type pageType = Type.GetType(pageName.Replace(".ViewModels.", ".Views."));
			return pageType;
		}

		public NavigationPage CreateNavigationPage(Page page)
		{
			var navigationPage = new NavigationPage(page);
			// This handler is attached only to navigation pages built by this method; pages popped
			// anywhere else need CleanupView called directly.
			navigationPage.Popped += PagePopped;
			return navigationPage;
		}

		private void PagePopped(object sender, NavigationEventArgs e)
		{
			if (e.Page is ITalvabexView view)
			{
				CleanupView(view);
			}
		}

		public void CleanupView(ITalvabexView view)
		{
			// Stopping is posted to the main thread, so it runs after this call returns; the view
			// is stopped before its view model.
			MainThread.BeginInvokeOnMainThread(() =>
			{
				_tracer.TraceDebug("TalvabexViewCreator", $"CleanupView() called for {view.GetType().Name}");
				view.Stop();
				view.ViewModel?.Stop();
			});
		}
	}
}
