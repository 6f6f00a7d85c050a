/*
 * Builds the page's XAML layout, binds it to the injected view model, and turns on the base page's
 * maximum-brightness flag.
 */
using Microsoft.Maui.Controls;
using ZXing.Net.Maui;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using ZXing.Net.Maui.Controls;
using SkiaSharp.Extended.UI.Controls;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Extended.UI;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class GiftCardDetailPage : TalvabexContentPage<GiftCardDetailViewModel>
{
    private readonly object _qrCodeImageLock = new object();

    public GiftCardDetailPage(GiftCardDetailViewModel vm) : base()
	{
        InitializeComponent();
        // Set after InitializeComponent so the controls it created inherit this view model as
        // their binding source.
        BindingContext = vm;
        this.SetScreenMaxBrightness = true;
    }
}
