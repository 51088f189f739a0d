/*
 * Encrypt writes the header, then streams the source through an AES encryptor. Decrypt reads the
 * same header fields in the same order, recovers the AES key with the RSA private key and streams
 * the rest through a decryptor. Each file gets its own AES key and IV, so only the RSA key pair is
 * shared between the two sides.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace TALRORO.Common.Util.Encryption
{
    /// <summary>
    /// Encrypts a file for the holder of an RSA private key: a random AES-256 key and IV encrypt the
    /// content, the AES key is encrypted with the RSA public key. Layout of the output:
    /// [4-byte length of the encrypted key][encrypted key][16-byte IV][AES-CBC cipher text].
    /// </summary>
    public static class FileEncryption
    {
        public static void Encrypt(string sourceFile, string destFile, string publicKey)
        {
            using (Aes aes = Aes.Create())
            {
                aes.KeySize = 256;
                aes.GenerateKey();
                aes.GenerateIV();
                // The 32-byte AES key is wrapped with RSA, and its encrypted size equals the RSA
                // modulus size, e.g. 256 bytes for a 2048-bit key.
                byte[] encKey = RSA.Encrypt(publicKey, aes.Key);
                using (FileStream input = File.OpenRead(sourceFile))
                using (FileStream output = File.Create(destFile))
                {
                    // BitConverter writes the length in the machine's byte order, and Decrypt
                    // reads it back the same way.
                    output.Write(BitConverter.GetBytes(encKey.Length), 0, 4);
                    output.Write(encKey, 0, encKey.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    // Disposing the CryptoStream writes the final padded block, and the header
                    // must be fully written before it starts.
                    using (CryptoStream cs = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        input.CopyTo(cs);
                    }
                }
            }
        }

        public static void Decrypt(string sourceFile, string destFile, string privateKey)
        {
            using (FileStream input = File.OpenRead(sourceFile))
            {
                byte[] lenBytes = ReadExactly(input, 4);
                byte[] encKey = ReadExactly(input, BitConverter.ToInt32(lenBytes, 0));
                byte[] iv = ReadExactly(input, 16);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = RSA.Decrypt(privateKey, encKey);
                    aes.IV = iv;
                    using (CryptoStream cs = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    using (FileStream output = File.Create(destFile))
                    {
                        cs.CopyTo(output);
                    }
                }
            }
        }

        private static byte[] ReadExactly(Stream s, int count)
        {
            // Bounds a length read from the file to 0..65536 bytes, so a damaged header raises
            // CryptographicException instead of allocating a huge buffer.
            if (count < 0 || count > 64 * 1024)
                throw new CryptographicException("Not an encrypted file.");
            byte[] buf = new byte[count];
            int read = 0;
            // Read may return fewer bytes than asked, so it loops; a zero return means the file
            // ended early.
            while (read < count)
            {
                int n = s.Read(buf, read, count - read);
                if (n <= 0)
                    throw new CryptographicException("Not an encrypted file.");
                read += n;
            }
            return buf;
        }
    }
}
