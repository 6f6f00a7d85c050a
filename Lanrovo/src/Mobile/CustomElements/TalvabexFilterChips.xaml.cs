/*
 * Shows a set of removable filter chips whose items, close icon and tap command come in through
 * bindable properties. When a chip's close image raises its event, the handler reads the chip's
 * Item from that image's binding context and removes it from the bound Chips collection, whose
 * change notifications let bound views update.
 */
using FFImageLoading.Maui;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lanrovo.Mobile.Models;

namespace Lanrovo.Mobile.CustomElements;
public partial class TalvabexFilterChips : ContentView
{
    public delegate Task ChipTapped_Handler();
    /// <summary>
    /// Starts with an empty collection, so Remove_Event has a list to work on when nothing is
    /// bound.
    /// </summary>
    public static readonly BindableProperty ChipsProperty =
        BindableProperty.Create(nameof(Chips), typeof(ObservableCollection<Item>), typeof(TalvabexFilterChips),
                                new ObservableCollection<Item>(), BindingMode.TwoWay);

    public static readonly BindableProperty CloseIconProperty =
        BindableProperty.Create(nameof(CloseIcon), typeof(ImageSource), typeof(TalvabexFilterChips),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty ChipTappedCommandProperty =
        BindableProperty.Create(nameof(ChipTappedCommand), typeof(ICommand), typeof(TalvabexFilterChips),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.TwoWay);

    public ObservableCollection<Item> Chips
    {
        get { return (ObservableCollection<Item>)GetValue(ChipsProperty); }
        set
        {
            SetValue(ChipsProperty, value);
        }
    }

    public ImageSource CloseIcon
    {
        get
        {
            return (ImageSource)GetValue(CloseIconProperty);
        }
        set
        {
            SetValue(CloseIconProperty, value);
        }
    }
    public ICommand ChipTappedCommand
    {
        get
        {
            return ((ICommand)GetValue(ChipTappedCommandProperty));
        }
        set
        {
            SetValue(ChipTappedCommandProperty, value);
        }
    }

    public TalvabexFilterChips()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Does nothing unless the sender is an SvgCachedImage bound to an Item; a chip absent from
    /// Chips leaves the collection unchanged.
    /// </summary>
    private void Remove_Event(object sender, EventArgs e)
    {

        var svgLogo = sender as SvgCachedImage;
        if (svgLogo != null)
        {
            var chip = svgLogo.BindingContext as Item;
            if (chip != null)
            {
                Chips.Remove(chip);
            }
        }
    }
}
