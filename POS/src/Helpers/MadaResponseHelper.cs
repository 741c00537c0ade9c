/*
 * Reports whether a raw response was approved by cutting out its XML, decoding it as windows-1256,
 * and checking the English attribute of Result under madaTransactionResult.
 */
using System.Text;
using System.Xml.Linq;

namespace POS.Helpers;

public static class MadaResponseHelper
{
    public static bool Success(string rawResponse)
    {
        // Registration makes the windows-1256 code page available to GetEncoding on .NET Core.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        try
        {
            int start = rawResponse.IndexOf("<?xml");
            if (start == -1) return false;

            string xmlString = rawResponse[start..].Trim(' ', '}');

            byte[] inputBytes = Encoding.Default.GetBytes(xmlString);

            string decodedXml = Encoding.GetEncoding("windows-1256").GetString(inputBytes);

            var xdoc = XDocument.Parse(decodedXml);
            var root = xdoc.Element("madaTransactionResult");

            if (root == null) return false;

            var result = root.Element("Result")?.Attribute("English")?.Value;

            return result == "APPROVED";
        }
        catch
        {
            // Any parsing or encoding failure counts as not approved.
            return false;
        }
    }
}
