/*
 * Builds a fresh RSACryptoServiceProvider from the key on every call and disposes it after one
 * Encrypt or Decrypt. The string methods add UTF-8 conversion, with null text encrypted as empty.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TALRORO.Common.Util.Encryption
{
    /// <summary>
    /// RSA (PKCS#1 v1.5) with keys in the .NET XML form (&lt;RSAKeyValue&gt;...), given as the XML
    /// itself or as its Base64.
    /// </summary>
    public static class RSA
    {
        public static byte[] EncryptXMLKey(string xmlKey, string plainText)
        {
            return Encrypt(xmlKey, Encoding.UTF8.GetBytes(plainText ?? ""));
        }

        public static string DecryptXMLKey(string xmlKey, byte[] cipher)
        {
            return Encoding.UTF8.GetString(Decrypt(xmlKey, cipher));
        }

        internal static byte[] Encrypt(string xmlKey, byte[] data)
        {
            using (RSACryptoServiceProvider rsa = FromKey(xmlKey))
            {
                // PKCS#1 v1.5 caps the data at the modulus size minus 11 bytes, e.g. 245 bytes for
                // a 2048-bit key.
                return rsa.Encrypt(data, false);
            }
        }

        internal static byte[] Decrypt(string xmlKey, byte[] cipher)
        {
            using (RSACryptoServiceProvider rsa = FromKey(xmlKey))
            {
                return rsa.Decrypt(cipher, false);
            }
        }

        private static RSACryptoServiceProvider FromKey(string key)
        {
            string xml = (key ?? "").Trim();
            // After trimming, a key that begins with '<' is taken as XML; anything else is decoded
            // as the Base64 of UTF-8 XML.
            if (!xml.StartsWith("<"))
                xml = Encoding.UTF8.GetString(Convert.FromBase64String(xml));
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(xml);
            return rsa;
        }
    }
}
