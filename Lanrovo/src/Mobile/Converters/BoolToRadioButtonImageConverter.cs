/*
 * Maps a bool to one of four radio-button image resource names, choosing on or off by the value
 * and a variant by the app's selected theme; non-bool input gets an empty string from the base
 * class.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.ApplicationModel;

namespace Lanrovo.Mobile.Converters
{
    public class BoolToRadioButtonImageConverter : EmptyStringForwardOnlyConverterBase<bool>
    {
        protected override string Convert(bool value, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case true:
                    // Only AppTheme.Light picks the _1 image; Dark and Unspecified both fall to
                    // the _2 image, and this reads SelectedTheme rather than RequestedTheme.
                    switch (App.Current.SelectedTheme)
                    {
                        case AppTheme.Light:
                            return App.Current.NamedResources.radio_on_1;
                        default:
                            return App.Current.NamedResources.radio_on_2;
                    }
                default:
                    switch (App.Current.SelectedTheme)
                    {
                        case AppTheme.Light:
                            return App.Current.NamedResources.radio_off_1;
                        default:
                            return App.Current.NamedResources.radio_off_2;
                    }
            }
        }
    }
}
