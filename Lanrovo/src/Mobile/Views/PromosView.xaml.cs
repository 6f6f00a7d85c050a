/*
 * Sizes cached images added to the promos layout by screen width, listening for added children
 * once the binding context changes and unsubscribing in Stop.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace Lanrovo.Mobile.Views;

public partial class PromosView : TalvabexContentView<PromosViewModel>
{
	public PromosView()
	{
		InitializeComponent ();
	}

	public override void Stop()
	{
		promosLayout.ChildAdded -= PromosLayoutOnChildAdded;
		base.Stop();
	}


	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
		promosLayout.ChildAdded += PromosLayoutOnChildAdded;
	}

	private void PromosLayoutOnChildAdded(object sender, ElementEventArgs e)
	{
		if (e.Element is FFImageLoading.Maui.CachedImage image)
		{
			 // For example, a screen width of 400 gives (400 - 40) / 5 = 72 as the image height.
			 double newHeight =  App.Current.ScreenWidth - 40;
			    image.HeightRequest = newHeight / 5;
		}
	}
}
