/*
 * Decodes the Base64 QR payload from ZATCA.GetBase64QrCode as tag-length-value fields and checks
 * each one. It also checks that GetQrPngBytes returns PNG data.
 */
using System.Text;
using Draveza.ClassLib;

namespace PosTests;

public class ZatcaTests
{
    [Fact]
    public void GetBase64QrCode_EncodesTheFiveFieldsInTagOrder()
    {
        byte[] tlv = Convert.FromBase64String(ZATCA.GetBase64QrCode("مطعم", "300000000000003", new DateTime(2024, 1, 31, 14, 5, 9), 115m, 15m));

        var fields = new List<(int Tag, string Value)>();
        // Each field is one tag byte, one length byte and that many UTF-8 bytes, so the next field
        // starts 2 + length bytes further on.
        for (int i = 0; i < tlv.Length; i += 2 + tlv[i + 1])
            fields.Add((tlv[i], Encoding.UTF8.GetString(tlv, i + 2, tlv[i + 1])));

        // The time keeps its clock value and gains a "Z", and the amounts get two decimals.
        Assert.Equal([(1, "مطعم"), (2, "300000000000003"), (3, "2024-01-31T14:05:09Z"), (4, "115.00"), (5, "15.00")], fields);
    }

    [Fact]
    public void GetQrPngBytes_GivesAPng()
    {
        byte[] png = ZATCA.GetQrPngBytes("AQ9EZW1v");

        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
    }
}
