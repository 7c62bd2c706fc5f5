/*
 * Signs or hashes a string by encoding it as Windows-1251 bytes and passing them to a CAdES or
 * PKCS#7 strategy chosen from args.Cades. Both methods return the strategy's output as base64
 * split into lines.
 */
using System;
using System.IO;
using System.Text;

namespace Allabex.WinCrypto
{
    public class WinCryptoSignerString1251 : WinCryptoSigner
    {
        protected bool m_resultInBase64;

        public WinCryptoSignerString1251(WinCryptoArgs args)
            : base(args)
        {
            if (args.Cades)
                m_typeSign = new WinCryptoTypeSignCades(args);
            else
                m_typeSign = new WinCryptoTypeSignPkcs7(args);
            m_resultInBase64 = args.ResultInBase64;
        }

        public string Sign(string data)
        {
            using (Stream memDestStream = new MemoryStream())
                using (TextReader tr = new StreamReader(GenerateStreamFromString(data)))
                    using (Stream fileSrcStream = new MemoryStream(System.Text.Encoding.GetEncoding(1251).GetBytes(tr.ReadToEnd())))
                    {
                        m_typeSign.Sign(fileSrcStream, memDestStream);
                        byte[] buffer = ReadFullStream(memDestStream);
                        // InsertLineBreaks splits the base64 output every 76 characters.
                        return Convert.ToBase64String(buffer, Base64FormattingOptions.InsertLineBreaks); 
                    }
        }

        public string Hash(string data)
        {
            using (Stream memDestStream = new MemoryStream())
                using (TextReader tr = new StreamReader(GenerateStreamFromString(data)))
                    using (Stream fileSrcStream = new MemoryStream(System.Text.Encoding.GetEncoding(1251).GetBytes(tr.ReadToEnd())))
                    {
                        // The pipeline is the same as in Sign, but the strategy writes a hash
                        // instead of a signature.
                        m_typeSign.Hash(fileSrcStream, memDestStream);
                        byte[] buffer = ReadFullStream(memDestStream);
                        return Convert.ToBase64String(buffer, Base64FormattingOptions.InsertLineBreaks); 
                    }
        }
    }
}
