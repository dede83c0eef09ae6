/*
 * Encrypts strings with AES to Base64 and decrypts them back. Key and IV come from PBKDF2
 * (Rfc2898DeriveBytes) over a fixed password and a fixed salt, so every call derives the same
 * pair. Any text Encrypt returns can therefore be read back by Decrypt. DbHelper relies on Decrypt
 * to read the configured connection strings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WeltaBex.Models.Helper
{
    public static class AmaCrypt
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("<encryption-salt>");

        public static string Encrypt(string clearText)
        {
            const string passWord = "<encryption-password>";
            // UTF-16 bytes; Decrypt must decode with the same encoding or the text comes back
            // garbled.
            var clearBytes = Encoding.Unicode.GetBytes(clearText);
            using (var encryptor = Aes.Create())
            {
                var pdb = new Rfc2898DeriveBytes(passWord, Salt);
                // Key and IV are read in order from one derivation stream: the first 32 bytes (an
                // AES-256 key), then the next 16. Changing this order in only one of the two
                // methods breaks round trips.
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearBytes, 0, clearBytes.Length);
                        // Closing flushes the final padded block into ms, which ms.ToArray needs
                        // to return the complete ciphertext.
                        cs.Close();
                    }
                    clearText = Convert.ToBase64String(ms.ToArray());
                }
            }
            return clearText;
        }

        public static string Decrypt(string cipherText)
        {
            const string passWord = "<encryption-password>";
            // Restores '+' characters that became spaces, as form or URL decoding does with
            // Base64. For example, "ab c=" becomes "ab+c=".
            cipherText = cipherText.Replace(" ", "+");
            var cipherBytes = Convert.FromBase64String(cipherText);
            using (var encryptor = Aes.Create())
            {
                var pdb = new Rfc2898DeriveBytes(passWord, Salt);
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                        cs.Close();
                    }
                    // Malformed input throws from FromBase64String; a wrong key or damaged data
                    // throws on the padding check when the stream is closed.
                    cipherText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return cipherText;
        }
    }
}
