/*
 * Maps a PrintTypeViewModel's PrintTypeValue text to an image resource name for that format,
 * picking the _1 resource under the light theme and the other branch's resource otherwise.
 * Matching is exact, so unknown values, null and other types all yield an empty string. The theme
 * is read from App.Current.RequestedTheme on each call, so the image reflects the theme in effect
 * when the binding evaluates. ConvertBack is not supported and throws, so only one-way bindings
 * can use this converter.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Graphics;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.ApplicationModel;

namespace Lanrovo.Mobile.Converters
{
	public class PrintTypeToResourceNameConverter : Microsoft.Maui.Controls.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            // Starts empty so that every path that matches no case returns an empty resource name.
            var result = string.Empty;

			// The is test is false for null, so null and any other type skip the switch and return
			// the empty result.
			if (value != null && value is PrintTypeViewModel) 
			{
                // A C# string switch compares ordinally and case-sensitively, so "imax 2d" or
                // "IMAX 2D " with a trailing space matches no case.
                switch ((value as PrintTypeViewModel).PrintTypeValue) 
				{
					case "Lanrovo XD":
						// RequestedTheme is used here, not the SelectedTheme read by
						// BoolToRadioButtonImageConverter; Light picks the first resource, Dark
						// and Unspecified fall to the default branch.
						switch (App.Current.RequestedTheme)
						{
							case AppTheme.Light:
                                result = App.Current.NamedResources.xd_logo_1;
								break;
							default:
                                result = App.Current.NamedResources.xd_logo_2;
                                break;
						}
						break;
					// Each case below repeats the same pattern of one theme switch choosing
					// between a pair of named resources.
					case "RealD 3D":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.real_3d_1;
                                break;
                            default:
                                result = App.Current.NamedResources.real_3d_2;
                                break;
                        }
                        break;
					case "Auro Sound":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.print_auro_sound_1;
                                break;
                            default:
                                result = App.Current.NamedResources.print_auro_sound_1;
                                break;
                        }
                        break;
                    // "D-BOX" and "D-BOX Some Seats" are separate exact cases, so each text
                    // selects only its own resource pair.
                    case "D-BOX":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.dbox_1;
                                break;
                            default:
                                result = App.Current.NamedResources.dbox_2;
                                break;
                        }
                        break;
                    // Only the full text "D-BOX Some Seats" reaches the dbox_some_seats resources;
                    // a prefix match is not attempted.
                    case "D-BOX Some Seats":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.dbox_some_seats_1;
                                break;
                            default:
                                result = App.Current.NamedResources.dbox_some_seats_2;
                                break;
                        }
                        break;
                    // The "Immersive Cinema" value uses the print_hfr resource pair.
                    case "Immersive Cinema":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.print_hfr_1;
                                break;
                            default:
                                result = App.Current.NamedResources.print_hfr_2;
                                break;
                        }
                        break;
                    // "IMAX 2D" and "IMAX 3D" are distinct cases with separate resource pairs.
                    case "IMAX 2D":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.print_imax_2d_1;
                                break;
                            default:
                                result = App.Current.NamedResources.print_imax_2d_2;
                                break;
                        }
                        break;
                    case "IMAX 3D":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.print_imax_3d_1;
                                break;
                            default:
                                result = App.Current.NamedResources.print_imax_3d_2;
                                break;
                        }
                        break;
                    // "Ultra 3D" uses the print_ultra3d pair.
                    case "Ultra 3D":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.print_ultra3d_1;
                                break;
                            default:
                                result = App.Current.NamedResources.print_ultra3d_2;
                                break;
                        }
                        break;
                    case "Dolby Atmos":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.dolby_atmos_1;
                                break;
                            default:
                                result = App.Current.NamedResources.dolby_atmos_2;
                                break;
                        }
                        break;
                    // The casing "ScreenX" must match exactly, as with every case here.
                    case "ScreenX":
                        switch (App.Current.RequestedTheme)
                        {
                            case AppTheme.Light:
                                result = App.Current.NamedResources.screenx_1;
                                break;
                            default:
                                result = App.Current.NamedResources.screenx_2;
                                break;
                        }
                        break;
                }
             }
            // Still empty when the value was not a PrintTypeViewModel or its text matched no case.
            return result;
		}

		public object ConvertBack(object value,
			Type targetType, object parameter, CultureInfo culture)
		{
			// Throws NotImplementedException, so two-way bindings that write back through this
			// converter fail.
			throw new NotImplementedException();
		}
	}
}
