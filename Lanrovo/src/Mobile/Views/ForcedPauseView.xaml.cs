/*
 * Code-behind for a view bound to ForcedPauseViewModel; when that model asks for content only, the
 * frame is stripped of spacing and border, and a theme change reloads the model's data.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class ForcedPauseView : TalvabexContentView<ForcedPauseViewModel>
{
	public ForcedPauseView()
	{
		InitializeComponent();
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
		// The type check skips styling when the context is cleared or set to another type.
		if (BindingContext is ForcedPauseViewModel)
			StyleFrame();
	}

	public override void ApplyTheme(AppTheme theme)
	{
		base.ApplyTheme(theme);
		ViewModel.LoadData();
	}

	void StyleFrame()
	{
		// Without ContentOnly the frame keeps the margin, padding and stroke set in XAML.
		if (ViewModel != null && ViewModel.ContentOnly)
		{
			forcedPauseFrame.Margin = new Thickness(0, 0, 0, 0);
			forcedPauseFrame.Padding = new Thickness(0, 0, 0, 0);
			forcedPauseFrame.Margin = new Thickness(0, 0, 0, 0);

			forcedPauseFrame.Stroke = Colors.Transparent;
		}
	}
}
