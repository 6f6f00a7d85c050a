using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Services
{
    public interface IAldevikService
    {
        /// <summary>
        /// Call once with the client key before using Aldevik.
        /// </summary>
        void InitializeSDK(string clientKey);
    }
}
