/*
 * Copies discount, concession-button and image settings from the view model onto named controls
 * when the page appears. If the view model has print types, it also shows the print-type list,
 * gives the list an item template built in code, and registers a callback for the view model to
 * call when the selection changes. That callback refreshes the selected-type controls and rebinds
 * the list on the main thread.
 */
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        DiscountFood.IsVisible = ViewModel.Discount != null;
        ViewModel.DiscountIsVisible = ViewModel.Discount != null;
        FoodSessionImage.Source = ViewModel.PurchasePopcornUrl;

        ConcessionsButtonText.Text = ViewModel.ConcessionsButtonText;
        ConcessionsButtonText.FontSize = ViewModel.ConcessionsButtonTextFontSize;
        ConcessionsButtonText.TextColor = ViewModel.ConcessionsButtonTextColor;

        // When the list is null or empty, the section's visibility is left as it was and no
        // callback is registered, so OnPrintTypeChanged never runs.
        if (ViewModel.PrintTypeList != null && ViewModel.PrintTypeList.Count > 0)
        {
            PrintTypesListSection.IsVisible = true;
            ViewModel.OnPrintTypeChanged = OnPrintTypeChanged;
            PrintTypesList.ItemTemplate = CreatePrintTypeItemTemplate();
        }

    }

    private static DataTemplate CreatePrintTypeItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var image = new Image();
            // Each row shows the image, the text, or both, as set by the ShowImage and ShowText
            // flags.
            image.SetBinding(Image.SourceProperty, nameof(PrintTypeViewModel.ImageSource));
            image.SetBinding(VisualElement.IsVisibleProperty, nameof(PrintTypeViewModel.ShowImage));
            image.SetBinding(Element.AutomationIdProperty, nameof(PrintTypeViewModel.PrintTypeValue));

            var label = new Label();
            label.SetBinding(VisualElement.IsVisibleProperty, nameof(PrintTypeViewModel.ShowText));
            label.SetBinding(Label.TextProperty, nameof(PrintTypeViewModel.PrintTypeValue));

            var layout = new HorizontalStackLayout();
            layout.Children.Add(image);
            layout.Children.Add(label);
            return layout;
        });
    }

    private void OnPrintTypeChanged()
    {
        // Control updates are sent to the main thread because the view model may raise this
        // callback from another thread.
        UiThreadHelper.BeginInvokeOnMainThread(() =>
        {
            // With no selection, the selected-type controls keep their previous values, but the
            // list is still rebound.
            if (ViewModel.SelectedPrintType != null)
            {
                SelectedPrintTypeImage.Source = ViewModel.SelectedPrintType.ImageSource;
                SelectedPrintTypeLabel.Text = ViewModel.SelectedPrintType.PrintTypeValue;
                SelectedPrintTypeImage.IsVisible = ViewModel.SelectedPrintType.ShowImage;
                SelectedPrintTypeLabel.IsVisible = ViewModel.SelectedPrintType.ShowText;
            }
            PrintTypesList.ItemsSource = ViewModel.PrintTypeList;
        });
    }

}
