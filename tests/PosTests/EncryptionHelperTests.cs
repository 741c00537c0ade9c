/*
 * Round-trips a mixed Latin and Arabic string through EncryptionHelper and pins the MD5 hex
 * output. A wrong key or a non-Base64 input is expected to give null rather than throw.
 */
using Draveza.ClassLib;

namespace PosTests;

public class EncryptionHelperTests
{
    [Fact]
    public void EncryptThenDecrypt_RoundTripsOnlyWithTheSameKey()
    {
        string cipher = EncryptionHelper.Encrypt("card 4111 العميل", "key-one");

        Assert.NotEqual("card 4111 العميل", cipher);
        Assert.Equal("card 4111 العميل", EncryptionHelper.Decrypt(cipher, "key-one"));
        // A '+' turned into a space, as form decoding of a query string does, must still decrypt
        // with the right key.
        Assert.Equal("card 4111 العميل", EncryptionHelper.Decrypt(cipher.Replace('+', ' '), "key-one"));
        Assert.Null(EncryptionHelper.Decrypt(cipher, "key-two"));
        Assert.Null(EncryptionHelper.Decrypt("not base64!", "key-one"));
    }

    [Fact]
    public void GetMd5Hash_GivesTheLowerCaseHexDigest()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", EncryptionHelper.GetMd5Hash("abc"));
    }
}
