// Stand-in for ZXing.Net.MAUI.Controls (not served by NuGet here): the members this app uses, written
// from its callers. BarcodeGeneratorView encodes its Value with the ZXing.Net package and shows the
// code as a PNG image.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;
using ZXing.Common;

namespace ZXing.Net.Maui
{
    /// <summary>
    /// The library's enum lists many barcode formats; this stub has only QR code.
    /// </summary>
    public enum BarcodeFormat
    {
        QrCode,
    }
}

namespace ZXing.Net.Maui.Controls
{
    /// <summary>
    /// Derives from Image and draws the code itself as a PNG Source, where the library's view is a
    /// plain View drawn by its platform handler.
    /// </summary>
    public class BarcodeGeneratorView : Image
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(string), typeof(BarcodeGeneratorView));

        public static readonly BindableProperty FormatProperty =
            BindableProperty.Create(nameof(Format), typeof(BarcodeFormat), typeof(BarcodeGeneratorView), BarcodeFormat.QrCode);

        public static readonly BindableProperty ForegroundColorProperty =
            BindableProperty.Create(nameof(ForegroundColor), typeof(Color), typeof(BarcodeGeneratorView), Colors.Black);

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public BarcodeFormat Format
        {
            get => (BarcodeFormat)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        public Color ForegroundColor
        {
            get => (Color)GetValue(ForegroundColorProperty);
            set => SetValue(ForegroundColorProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName is nameof(Value) or nameof(Format) or nameof(ForegroundColor) or nameof(BackgroundColor)
                or nameof(WidthRequest) or nameof(HeightRequest))
            {
                Generate();
            }
        }

        void Generate()
        {
            if (string.IsNullOrEmpty(Value))
            {
                Source = null;
                return;
            }
            var width = WidthRequest > 0 ? (int)WidthRequest : 200;
            var height = HeightRequest > 0 ? (int)HeightRequest : width;
            var format = Format switch
            {
                BarcodeFormat.QrCode => global::ZXing.BarcodeFormat.QR_CODE,
                _ => throw new NotSupportedException(Format.ToString()),
            };
            var matrix = new MultiFormatWriter().encode(Value, format, width, height);
            var png = ToPng(matrix, ForegroundColor ?? Colors.Black, BackgroundColor ?? Colors.White);
            Source = ImageSource.FromStream(() => new MemoryStream(png));
        }

        /// <summary>An 8-bit RGB PNG with one pixel per matrix cell.</summary>
        static byte[] ToPng(BitMatrix matrix, Color foreground, Color background)
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                for (var y = 0; y < matrix.Height; y++)
                {
                    zlib.WriteByte(0);
                    for (var x = 0; x < matrix.Width; x++)
                    {
                        var color = matrix[x, y] ? foreground : background;
                        color.ToRgb(out var r, out var g, out var b);
                        zlib.Write([r, g, b]);
                    }
                }
            }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, matrix.Width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), matrix.Height);
            header[8] = 8;
            header[9] = 2;

            var png = new MemoryStream();
            png.Write([137, 80, 78, 71, 13, 10, 26, 10]);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", []);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            var typeAndData = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(typeAndData);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32(typeAndData));
            png.Write(number);
        }

        static uint Crc32(byte[] bytes)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
