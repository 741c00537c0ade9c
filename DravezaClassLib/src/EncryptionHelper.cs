/*
 * Encrypts and decrypts strings with AES, and gives MD5 hex digests. Encrypt and Decrypt derive
 * both the key and the IV from a passphrase with PBKDF2 over a fixed salt, so the same passphrase
 * always reproduces them. The passphrase is the per-call argument or, when that is null, the
 * shared value set by SetConfigration. Both methods return null on null input or on any exception
 * instead of throwing.
 */
using System.Security.Cryptography;
using System.Text;

namespace Draveza.ClassLib;

public static class EncryptionHelper
{
    /// <summary>
    /// This is the fallback passphrase for both methods. SetConfigration replaces it for the whole
    /// process, so call that before the first Encrypt or Decrypt.
    /// </summary>
    private static string EncryptionKey { get; set; } = "YourKey";

    public static void SetConfigration(string encryptionKey)
    {
        EncryptionKey = encryptionKey;
    }

    public static string Encrypt(string clearText, string encryptionKey = null)
    {
        try
        {
            if (clearText is null) { return null; }
            // The plaintext is turned into UTF-16 bytes, and Decrypt decodes with the same
            // encoding, so the two must change together.
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            using (Aes encryptor = Aes.Create())
            {
                Rfc2898DeriveBytes pdb = new(encryptionKey ?? EncryptionKey, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                // The 32 key bytes and then the 16 IV bytes are read in sequence from one
                // derivation stream. Decrypt reads them in the same order, which is how both sides
                // get matching values.
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using MemoryStream ms = new();
                using (CryptoStream cs = new(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(clearBytes, 0, clearBytes.Length);
                    // Closing flushes the final padded block into ms. Reading ms before this would
                    // lose the last block.
                    cs.Close();
                }
                clearText = Convert.ToBase64String(ms.ToArray());
            }
            return clearText;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static string Decrypt(string cipherText, string encryptionKey = null)
    {
        try
        {

            if (cipherText is null) { return null; }
            // Base64 that passed through a URL query can have '+' turned into spaces, and this
            // puts them back before decoding.
            cipherText = cipherText.Replace(" ", "+");
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (Aes encryptor = Aes.Create())
            {
                Rfc2898DeriveBytes pdb = new(encryptionKey ?? EncryptionKey, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using MemoryStream ms = new();
                using (CryptoStream cs = new(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(cipherBytes, 0, cipherBytes.Length);
                    cs.Close();
                }
                cipherText = Encoding.Unicode.GetString(ms.ToArray());
            }
            return cipherText;
        }
        catch
        {
            return null;
        }
    }

    public static string GetMd5Hash(string input)
    {
        using MD5 md5Hash = MD5.Create();
        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            // The "x2" format gives two lowercase hex digits per byte, so the 16-byte digest
            // becomes a 32-character string.
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }

}
