/*
 * Code-behind for a reusable MAUI content view whose layout comes from its paired XAML; this class
 * adds no state or behavior.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using System.Runtime.CompilerServices;
using System.ComponentModel.DataAnnotations;
using FFImageLoading.Maui;

namespace Lanrovo.Mobile.Views
{
    public partial class YourPassesSectionTemplate : ContentView
    {
        public YourPassesSectionTemplate()
        {
            // Builds the XAML-declared elements; without this call the view would show no content.
            InitializeComponent();
        }
    }
}
