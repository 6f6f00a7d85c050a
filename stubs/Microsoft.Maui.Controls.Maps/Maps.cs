// Stand-in for Microsoft.Maui.Controls.Maps (not served by NuGet here): the members this app uses,
// written from its callers. Map is a renderer: it holds its pins and the region it was moved to and
// draws nothing; a pin raises InfoWindowClicked when the host taps its info window.
using Microsoft.Maui.Maps;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui/maps", "Microsoft.Maui.Controls.Maps")]

namespace Microsoft.Maui.Maps
{
    public enum MapType
    {
        Street,
    }

    public readonly struct Distance
    {
        Distance(double meters) => Meters = meters;

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new(miles * 1609.344);
    }

    /// <summary>The region around a centre, out to a radius.</summary>
    public class MapSpan
    {
        MapSpan(Location center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Location Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Location center, Distance radius) => new(center, radius);
    }
}

namespace Microsoft.Maui.Controls.Maps
{
    public enum PinType
    {
        Place,
    }

    public class Pin : Element
    {
        public static readonly BindableProperty LocationProperty =
            BindableProperty.Create(nameof(Location), typeof(Location), typeof(Pin));

        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));

        public static readonly BindableProperty AddressProperty =
            BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin));

        public PinType Type { get; set; }

        public Location Location
        {
            get => (Location)GetValue(LocationProperty);
            set => SetValue(LocationProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        /// <summary>Raised when the pin's info window is tapped.</summary>
        public event EventHandler InfoWindowClicked;

        /// <summary>The platform's map calls this when a finger taps the pin's info window.</summary>
        public void SendInfoWindowClick() => InfoWindowClicked?.Invoke(this, EventArgs.Empty);
    }

    public class Map : ContentView
    {
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Map));

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public MapType MapType { get; set; }

        public bool IsZoomEnabled { get; set; } = true;

        public bool IsScrollEnabled { get; set; } = true;

        public IList<Pin> Pins { get; } = new List<Pin>();

        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;
    }
}
