using System.Text;
using System.Security.Cryptography;

namespace POS.Helpers
{
    public static class CredentialsHelper
    {
        // Optional: Add extra entropy for stronger security
        private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("Telravio.POS.Credentials.v1");

        /// <summary>
        /// Saves username and encrypted password into secure storage.
        /// </summary>
        public static void SaveCredentials(string username, string password)
        {
            Properties.Settings.Default.Username = username;

            // Encrypted with the current Windows user's key plus Entropy, so only the same user on
            // this machine can decrypt it.
            var cipher = ProtectedData.Protect(
                Encoding.UTF8.GetBytes(password),
                Entropy,
                DataProtectionScope.CurrentUser
            );

            // Stored as Base64 because the user setting is a string.
            Properties.Settings.Default.Password = Convert.ToBase64String(cipher);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Reads and decrypts stored credentials.
        /// Returns null if nothing is found or decryption fails.
        /// </summary>
        public static (string? Username, string? Password) GetCredentials()
        {
            string? user = Properties.Settings.Default.Username;
            string? encPass = Properties.Settings.Default.Password;

            // Blank username or password means nothing is saved, reported as (null, null).
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(encPass))
                return (null, null);

            try
            {
                // First tries the current entropy; on failure it retries with none below.
                string? pass = Decrypt(encPass, Entropy);
                return (user, pass);
            }
            catch
            {
                // Possibly migrated from an old version without entropy
                // Try to decrypt without entropy and resave
                try
                {
                    string? pass = Decrypt(encPass, null);
                    // Re-saves with entropy so the next read succeeds on the first attempt.
                    SaveCredentials(user, pass); // Upgrade to entropy-based encryption
                    return (user, pass);
                }
                catch
                {
                    // Any undecryptable value, such as one from another Windows user, is reported
                    // as no credentials.
                    return (null, null);
                }
            }
        }

        private static string? Decrypt(string encrypted, byte[]? entropy)
        {
            // Throws on tampered data, a different user, or a wrong entropy; callers rely on that
            // to pick the fallback.
            var clear = ProtectedData.Unprotect(
                Convert.FromBase64String(encrypted),
                entropy,
                DataProtectionScope.CurrentUser
            );

            return Encoding.UTF8.GetString(clear);
        }

        /// <summary>
        /// Clears stored credentials.
        /// </summary>
        public static void DeleteCredentials()
        {
            // Blank strings make GetCredentials return (null, null).
            Properties.Settings.Default.Username = "";
            Properties.Settings.Default.Password = "";
            Properties.Settings.Default.Save();
        }
    }
}
