/*
 * Password-based symmetric encryption. Both directions derive the key with PasswordDeriveBytes
 * from the password, with no salt, and use the same fixed IV, so data decrypts only with the
 * password it was encrypted with. The string overloads wrap the byte form: plaintext is taken as
 * UTF-8 and ciphertext is carried as Base64.
 */
using System.Security.Cryptography;
using System.Text;

namespace Allabex.WebNext.GZ.Models.Utils
{
    public static class CryptoManager
    {
        [Obsolete("Obsolete")]
        private static byte[] Encrypt(byte[] data, string password)
        {
            var rijndaelManaged = Rijndael.Create();

            var pdb = new PasswordDeriveBytes(password, null);
            // The 16 derived bytes give a 128-bit key, and the Rijndael defaults of CBC mode and
            // PKCS7 padding apply.
            using (ICryptoTransform transform = rijndaelManaged.CreateEncryptor(pdb.GetBytes(16), new Byte[16]))
            {
                // Write transformation result into memory
                using (var memory = new System.IO.MemoryStream())
                using (var crypto = new CryptoStream(memory, transform, CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                    // FlushFinalBlock writes the padded last block before the memory is read.
                    // Without it, the output would be missing its final block.
                    crypto.FlushFinalBlock();

                    // Get array
                    return memory.ToArray();
                }
            }
        }

        [Obsolete("Obsolete")]
        public static string Encrypt(string data, string password)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(data), password));
        }

        [Obsolete("Obsolete")]
        public static byte[] Decrypt(byte[] data, string password)
        {
            using (var crypto = InternalDecrypt(data, password))
            {
                using (var reader = new System.IO.BinaryReader(crypto))
                {
                    // Padding only ever adds bytes, so the ciphertext length is an upper bound on
                    // the plaintext length. ReadBytes stops at the end of the stream, so it
                    // returns exactly the plaintext.
                    long length = data.Length;
                    return reader.ReadBytes((int) length);
                }
            }
        }

        [Obsolete("Obsolete")]
        public static string Decrypt(string data, string password)
        {
            // The input must be Base64 text as produced by the string Encrypt. StreamReader
            // decodes UTF-8 by default, which matches the encoding used when encrypting.
            using (var crypto = InternalDecrypt(Convert.FromBase64String(data), password))
            {
                using (var reader = new System.IO.StreamReader(crypto))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        [Obsolete("Obsolete")]
        private static CryptoStream InternalDecrypt(byte[] data, string password)
        {
            Rijndael rijndaelManaged = Rijndael.Create();
            var pdb = new PasswordDeriveBytes(password, null);
            // The CryptoStream is returned unread and is owned by the caller, whose using block
            // disposes it together with the memory stream. A wrong password usually surfaces as a
            // CryptographicException when the final block is read.
            var transform = rijndaelManaged.CreateDecryptor(pdb.GetBytes(16), new Byte[16]);
            var memory = new System.IO.MemoryStream(data);
            return new CryptoStream(memory, transform, CryptoStreamMode.Read);
        }
    }
}
