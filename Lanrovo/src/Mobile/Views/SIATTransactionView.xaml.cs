using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;
using FFImageLoading.Transformations;
using System.Linq;

namespace Lanrovo.Mobile.Views;

public partial class SIATTransactionView : TalvabexContentView<SIATTransactionViewModel>
{
    public SIATTransactionView()
	{
		// InitializeComponent must run first, since it creates ConcessionImageCircleTransformation
		// from the XAML.
		InitializeComponent();
        ApplyBorderToCircleImage();
    }

    void ApplyBorderToCircleImage()
    {
        // Some pages uses black and others uses white for the background page
        // Although that the image we place here came from API (could be white, and also the same background of black) but we are using black with opacity so we are safe, we are fixing the color here instead of the API since most partners uses the same color
        if (App.Current.Resources["CircleImageBorderSize"] is OnPlatform<double> borderSize)
        {
            // Border settings are applied only when the CircleImageBorderSize resource is an
            // OnPlatform<double>; otherwise the transformation keeps its defaults.
            ConcessionImageCircleTransformation.BorderSize = borderSize;
            ConcessionImageCircleTransformation.BorderHexColor = App.Current.NamedResources.historyImageBorderColor.GetHexValue();
        }
    }
}
