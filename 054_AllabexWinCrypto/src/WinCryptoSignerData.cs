using System;
using System.IO;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Подписант данных произвольного формата, переданных потоком.
    /// </summary>
    public class WinCryptoSignerData : WinCryptoSigner
    {
        protected bool m_resultInBase64;

        public WinCryptoSignerData(WinCryptoArgs args)
            : base(args)
        {
            // Без сертификата создается только объект для хэширования по OID алгоритма хэширования.
            if (args.Certificate != null)
            {
                if (args.Cades)
                    m_typeSign = new WinCryptoTypeSignCades(args);
                else
                    m_typeSign = new WinCryptoTypeSignPkcs7(args);
            }
            else
                m_typeSign = new WinCryptoTypeSignPkcs7(args, true);
            m_resultInBase64 = args.ResultInBase64;
        }

        /// <summary>
        /// Хэш данных пишется в поток hash: в base64, если задан ResultInBase64, иначе байтами.
        /// </summary>
        public void Hash(Stream data, Stream hash)
        {
            if (!m_resultInBase64)
            {
                m_typeSign.Hash(data, hash);
                return;
            }
            using (var raw = new MemoryStream())
            {
                m_typeSign.Hash(data, raw);
                var text = System.Text.Encoding.ASCII.GetBytes(Convert.ToBase64String(raw.ToArray()));
                hash.Write(text, 0, text.Length);
            }
        }
    }
}
