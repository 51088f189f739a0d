using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TALRORO.Common.Util.Encryption
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) of text under a pass phrase. The key is the SHA-256 of the pass phrase;
    /// the result is Base64 of a random 16-byte IV followed by the cipher text.
    /// </summary>
    public static class AES
    {
        public static string EncryptString(string plainText, string passPhrase)
        {
            using (Aes aes = Create(passPhrase))
            {
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plainText ?? "");
                        cs.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>Reverses EncryptString; throws (FormatException, CryptographicException) on text not made with this pass phrase.</summary>
        public static string DecryptString(string cipherText, string passPhrase)
        {
            byte[] all = Convert.FromBase64String(cipherText);
            using (Aes aes = Create(passPhrase))
            {
                byte[] iv = new byte[16];
                if (all.Length < iv.Length)
                    throw new CryptographicException("Cipher text too short.");
                Array.Copy(all, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    byte[] plain = dec.TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        internal static Aes Create(string passPhrase)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(passPhrase ?? ""));
            }
            return aes;
        }
    }
}
