using Lanrovo.Mobile.ViewModels;
using Plugin.Fingerprint;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Essentials;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Services;
using SkiaSharp.Extended.UI.Controls;
using SkiaSharp;

namespace Lanrovo.Mobile.Views
{
    public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
    {
    }
}
