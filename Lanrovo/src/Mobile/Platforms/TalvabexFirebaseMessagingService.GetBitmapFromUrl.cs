using System;
using System.Net.Http;
using Android.Graphics;

namespace Lanrovo.Mobile.Platforms
{
    public partial class TalvabexFirebaseMessagingService
    {
        /// <summary>
        /// Downloads a push's attachment image. Returns null when it cannot be fetched or decoded,
        /// and the notification is then shown without a picture.
        /// </summary>
        Bitmap GetBitmapFromUrl(string url)
        {
            try
            {
                using var client = new HttpClient();
                var bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
                return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                MobileApp.Instance?.LogException(ex);
                return null;
            }
        }
    }
}
