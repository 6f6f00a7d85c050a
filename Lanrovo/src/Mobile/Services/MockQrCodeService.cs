using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
    public class MockQrCodeService : IQrCodeService
    {
        /// <summary>
        /// Returns an empty image. There is no await, so the task completes synchronously.
        /// </summary>
        public async Task<byte[]> GetQrCodeBytesAsync(string qrCode, int height, int width)
        {
            return new byte[] { };
        }
    }
}
