/*
 * Renders a QR code string to image bytes at the requested height and width.
 */
using System.Threading.Tasks;

namespace Lanrovo.Mobile.Services
{
    public interface IQrCodeService
    {
        Task<byte[]> GetQrCodeBytesAsync(string qrCode, int height, int width);
    }
}
