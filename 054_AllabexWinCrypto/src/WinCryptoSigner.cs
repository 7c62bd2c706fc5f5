using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Подписант: выбирает вид подписи по аргументам (в наследниках) и дает общие операции над потоками.
    /// </summary>
    public abstract class WinCryptoSigner : DisposableObject
    {
        private protected WinCryptoTypeSign m_typeSign;

        protected WinCryptoSigner(WinCryptoArgs args)
        {
            if (args == null)
                throw new ArgumentNullException("args");
        }

        /// <summary>
        /// Все содержимое потока: для MemoryStream - весь буфер (даже закрытого потока),
        /// иначе с начала потока, если он позволяет перемотку.
        /// </summary>
        public static byte[] ReadFullStream(Stream stream)
        {
            var memoryStream = stream as MemoryStream;
            if (memoryStream != null)
                return memoryStream.ToArray();

            if (stream.CanSeek)
                stream.Seek(0, SeekOrigin.Begin);
            using (var result = new MemoryStream())
            {
                CopyStream(stream, result);
                return result.ToArray();
            }
        }

        /// <summary>
        /// Содержимое потока, записанное в base64, в раскодированном виде.
        /// </summary>
        public static byte[] ReadFullStreamFromBase64(Stream stream)
        {
            return Convert.FromBase64String(Encoding.ASCII.GetString(ReadFullStream(stream)));
        }

        /// <summary>
        /// Поток с текстом в кодировке UTF-8, установленный на начало.
        /// </summary>
        public static Stream GenerateStreamFromString(string s)
        {
            return GenerateStreamFromString(s, Encoding.UTF8);
        }

        /// <summary>
        /// Поток с текстом в данной кодировке (без метки порядка байтов), установленный на начало.
        /// </summary>
        public static Stream GenerateStreamFromString(string s, Encoding encoding)
        {
            return new MemoryStream(encoding.GetBytes(s ?? string.Empty));
        }

        protected static void CopyStream(Stream input, Stream output)
        {
            var buffer = new byte[81920];
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                output.Write(buffer, 0, read);
        }

        protected override void CleanUpManagedResources()
        {
            if (m_typeSign != null)
                m_typeSign.Dispose();
            base.CleanUpManagedResources();
        }
    }
}
