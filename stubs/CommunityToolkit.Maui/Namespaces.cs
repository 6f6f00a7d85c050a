// Stand-in for CommunityToolkit.Maui (not served by NuGet here): the XAML xmlns and the namespaces
// the app names with `using` but takes no type from (each holds one empty marker so the line resolves).
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]

namespace CommunityToolkit.Maui.Extensions { static class Marker { } }
namespace CommunityToolkit.Maui.Core.Extensions { static class Marker { } }
namespace CommunityToolkit.Maui.Layouts { static class Marker { } }
namespace CommunityToolkit.Maui.Markup { static class Marker { } }
