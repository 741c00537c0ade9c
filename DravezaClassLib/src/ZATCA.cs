/*
 * Builds a Base64 tag-length-value payload from a seller name, tax number, timestamp, total and
 * VAT, and renders text as QR code PNG bytes or as a Bitmap. The five fields are joined as one hex
 * string, then turned into bytes and Base64 encoded. If building the payload fails, the exception
 * message is returned in place of the payload.
 */
using QRCoder;
using System.Drawing;
using System.Text;

namespace Draveza.ClassLib
{
    public static class ZATCA
    {
        public static string GetBase64QrCode(string SellerName, string TaxNumber, DateTime Date, decimal Total, decimal VAT)
        {
            try
            {
                string tag1 = CreateTagHex(1, SellerName.CheckNullable() ?? "☹ ☹ ☹");
                string tag2 = CreateTagHex(2, TaxNumber.CheckNullable() ?? "xxxxxxxxxxxxxxx");
                // T and Z are copied literally in this custom format, and the date is written as
                // given, with no time zone conversion.
                string tag3 = CreateTagHex(3, Date.ToString("yyyy-MM-ddTHH:mm:ssZ"));
                string tag4 = CreateTagHex(4, Total.ToString("F2"));
                string tag5 = CreateTagHex(5, VAT.ToString("F2"));
                return ConvertHexToBase64String(tag1 + tag2 + tag3 + tag4 + tag5);
            }
            catch (Exception ex)
            {
                return ex.InnerException?.Message ?? ex.Message;
            }
        }
        private static string CreateTagHex(int tag, string value)
        {
            var tagHex = tag.ToString("X2");
            var valueHex = BitConverter.ToString(Encoding.UTF8.GetBytes(value)).Replace("-", "");
            // Each field is one tag byte, one length byte counting the UTF-8 bytes, then the
            // value. For example, a total of 12.5 becomes "12.50" and is encoded as 04 05 31 32 2E
            // 35 30.
            var lengthHex = (valueHex.Length / 2).ToString("X2");
            return tagHex + lengthHex + valueHex;
        }
        private static string ConvertHexToBase64String(string inputHex)
        {
            var bytes = new byte[inputHex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                // Two hex digits are read for each byte, so the input must have an even length.
                bytes[i] = Convert.ToByte(inputHex.Substring(i * 2, 2), 16);
            }
            return Convert.ToBase64String(bytes);
        }
        public static byte[] GetQrPngBytes(string content, int pixelsPerModule = 6)
        {
            using QRCodeGenerator qrGenerator = new QRCodeGenerator();
            using QRCodeData qrData = qrGenerator.CreateQrCode(content ?? "", QRCodeGenerator.ECCLevel.M);
            PngByteQRCode png = new PngByteQRCode(qrData);
            return png.GetGraphic(pixelsPerModule, drawQuietZones: true);
        }
        /// <summary>
        /// The Bitmap keeps its stream for its whole lifetime, as GDI+ needs; the caller owns and
        /// must dispose the Bitmap.
        /// </summary>
        public static Bitmap GenerateQrCode(string input)
        {
            using QRCodeGenerator qrGenerator = new QRCodeGenerator();
            using QRCodeData qrCodeData = qrGenerator.CreateQrCode(input, QRCodeGenerator.ECCLevel.L);
            var qrCode = new PngByteQRCode(qrCodeData);
            var pngBytes = qrCode.GetGraphic(20);
            return new Bitmap(new MemoryStream(pngBytes));
        }
    }
}
