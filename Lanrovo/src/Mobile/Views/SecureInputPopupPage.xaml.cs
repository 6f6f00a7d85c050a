/*
 * Shows a popup that collects one masked text value using titles and initial text from the view
 * model, focuses that field once opened, and closes with an InputResponse. Cancel returns Ok false
 * with empty text, while OK returns Ok true with the entered text only after the view model's
 * validation passes.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;

using Lanrovo.Mobile.ViewModels;

using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class SecureInputPopupPage : Popup
{
	private readonly SecureInputPopupViewModel _viewModel;

	public SecureInputPopupPage(SecureInputPopupViewModel viewModel)
	{
		InitializeComponent();

		ArgumentNullException.ThrowIfNull(viewModel);
	
		_viewModel = viewModel;
		BindingContext = _viewModel;
		
		SecureEntry.LabelText = _viewModel.EntryTitle;
		SecureEntry.Entry.Placeholder = _viewModel.PlaceholderText;
		SecureEntry.Entry.Text = _viewModel.InitialText;

		// The focus handler is detached again in OnClosed.
		Opened += OnOpened;
	}

	private void OnOpened(object? sender, PopupOpenedEventArgs e)
	{
		SecureEntry.Entry.Focus();
	}	

	protected override Task OnClosed(
		object? result, 
		bool wasDismissedByTappingOutsideOfPopup, 
		CancellationToken token = default)
	{
		Opened -= OnOpened;

		return base.OnClosed(result, wasDismissedByTappingOutsideOfPopup, token);
	}

	async void OnCancelClicked(object? sender, TappedEventArgs e)
	{
		// The close call gets at most five seconds before its token cancels.
		var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));

		try
		{
			var response = new Services.InputResponse { Ok = false, Text = "", };

			await CloseAsync(response, cts.Token);
		}
		finally
		{
			cts?.Dispose();
		}
	}

	async void OnOkClicked(object? sender, TappedEventArgs e)
	{
		// Validation must run before IsValid is read; an invalid entry leaves the popup open.
		_viewModel.PerformValidation();
	
		var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));

		try
		{
			if(_viewModel.SecureEntry.IsValid)
			{
				var response = new Services.InputResponse { Ok = true, Text = SecureEntry.Text, };

				await CloseAsync(response, cts.Token);
			}
		}
		finally
		{
			cts?.Dispose();
		}
	}
}
