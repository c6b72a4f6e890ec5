/*
 * Encrypts text to Base64 and back with Rijndael using a 256-bit block, ECB mode and zero padding,
 * under a key held in static fields and shared by every instance. Each call builds its own cipher
 * object and clears it afterwards, so Decrypt only reverses output made with these same settings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WaitingSystem.Cryptography
{
    public class AES256Cipher
    {
        /// <summary>
        /// 16 UTF-8 bytes, so the cipher runs with a 128-bit key; Encrypt and Decrypt must see the
        /// same bytes.
        /// </summary>
        private static byte[] rijnKey = UTF8Encoding.UTF8.GetBytes("abcdefghijklmnop");
        /// <summary>
        /// ECB mode does not use an IV, so these bytes have no effect on the output.
        /// </summary>
        private static byte[] rijnIV = UTF8Encoding.UTF8.GetBytes("12345678");

        public AES256Cipher() { }

        public string Encrypt(string InputText)
        {
            string result;
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Mode = CipherMode.ECB;
            rijndael.Padding = PaddingMode.Zeros;
            // A 32-byte block: a 5-byte input is zero-padded to 32 bytes and comes out as 44
            // Base64 characters.
            rijndael.BlockSize = 256;

            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoTransform = rijndael.CreateEncryptor(rijnKey, rijnIV))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                    {
                        using (var streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(InputText);
                        }
                    }
                }
                // This is read only after the writer and crypto stream are disposed, because
                // disposing the CryptoStream writes the final padded block.
                result = Convert.ToBase64String(memoryStream.ToArray());
            }
            rijndael.Clear();
            return result;
        }
        public string Decrypt(string InputText)
        {
            string result;
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Mode = CipherMode.ECB;
            rijndael.Padding = PaddingMode.Zeros;
            rijndael.BlockSize = 256;

            using (var memoryStream = new MemoryStream(Convert.FromBase64String(InputText)))
            {
                using (var cryptoTransform = rijndael.CreateDecryptor(rijnKey, rijnIV))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                    {
                        using (var streamReader = new StreamReader(cryptoStream))
                        {
                            // Trimming removes the zero padding, but it also removes any NUL
                            // characters that ended the original text.
                            result = streamReader.ReadToEnd().TrimEnd('\0');
                        }
                    }
                }
            }
            rijndael.Clear();
            return result;
        }
    }
}
