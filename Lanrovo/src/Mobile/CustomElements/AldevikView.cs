using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.CustomElements
{
	/// <summary>
	/// Declares a MAUI View with no drawing or layout logic of its own, only four bindable
	/// properties: a string-to-string attribute dictionary, a flag for an activity indicator, and
	/// view and control names. All four bind two-way by default, so changes made on the view flow
	/// back to bound source properties.
	/// </summary>
	public class AldevikView : View
	{
        /// <summary>
        /// The default dictionary is built once when the static property is registered, so every
        /// instance that never sets Atttributes shares that one dictionary, and adding entries to
        /// it shows up in all of them.
        /// </summary>
        public static readonly BindableProperty AtttributesProperty = BindableProperty.Create(
            nameof(Atttributes),
            typeof(Dictionary<string, string>),
            typeof(AldevikView),
            defaultValue: new Dictionary<string, string>(),
            defaultBindingMode: BindingMode.TwoWay
        );

        public Dictionary<string, string> Atttributes
        {
            get => (Dictionary<string, string>)GetValue(AtttributesProperty);
            set => SetValue(AtttributesProperty, value);
        }

        /// <summary>
        /// Defaults to true, so the indicator is on unless a setter or binding turns it off.
        /// </summary>
        public static readonly BindableProperty ShowActivityIndicatorProperty = BindableProperty.Create(
            nameof(ShowActivityIndicator),
            typeof(bool),
            typeof(AldevikView),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay
        );

        public bool ShowActivityIndicator
        {
            get => (bool)GetValue(ShowActivityIndicatorProperty);
            set => SetValue(ShowActivityIndicatorProperty, value);
        }

        /// <summary>
        /// Defaults to an empty string rather than null, so reads return "" until a name is set.
        /// </summary>
        public static readonly BindableProperty ViewNameProperty = BindableProperty.Create(
            nameof(ViewName),
            typeof(string),
            typeof(AldevikView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay
        );

        public string ViewName
        {
            // The as cast yields null rather than throwing if a non-string value was stored.
            get => GetValue(ViewNameProperty) as string;
            set => SetValue(ViewNameProperty, value);
        }

        public static readonly BindableProperty ControlNameProperty = BindableProperty.Create(
            nameof(ControlName),
            typeof(string),
            typeof(AldevikView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay
        );

        public string ControlName
        {
            get => GetValue(ControlNameProperty) as string;
            set => SetValue(ControlNameProperty, value);
        }
    }
}
