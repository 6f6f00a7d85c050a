/*
 * Opens unified navigation URLs and checks whether a URL or a path is supported.
 */
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
	public interface ITalvabexUnifiedUrlNavFacade
	{
        Task OpenUrl(string unifiedNavUrl);

        bool IsSupportedNavUrl(string navUrl, string supportedPath);

        bool IsSupportedPath(string path);
    }
}
