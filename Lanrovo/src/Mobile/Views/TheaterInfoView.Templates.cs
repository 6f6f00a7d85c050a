namespace Lanrovo.Mobile.Views;

/// <summary>
/// The theatre image template of the image carousel.
/// </summary>
public partial class TheaterInfoView
{
    private object LoadTheaterImageTemplate()
    {
        var image = new Image { Aspect = Aspect.AspectFill, HorizontalOptions = LayoutOptions.Fill };
        image.SetBinding(Image.SourceProperty, "LargeTheaterImageUrl");
        image.SetBinding(SemanticProperties.DescriptionProperty, "Name");
        return image;
    }
}
