/*
 * Signs and hashes files by passing streams to a signing strategy that the constructor picks and
 * stores in the inherited m_typeSign. Sign writes the signature into the destination directory.
 * When base64 output is requested, it first writes the raw result to a temporary file and then
 * re-encodes that file. Hash has the strategy write into memory and returns the result as base64
 * on one line.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Allabex.WinCrypto
{
    public class WinCryptoSignerFile : WinCryptoSigner
    {
        protected bool m_resultInBase64;
        protected bool m_detached;

        public WinCryptoSignerFile(WinCryptoArgs args)
            : base(args)
        {
            // With a certificate, args.Cades picks CAdES or PKCS#7; without one, a PKCS#7 strategy
            // is built with an extra true argument.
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
            m_detached = args.Detached;
        }

        public string Sign(string srcFileName, string destPath)
        {
            // For srcFileName "C:\in\doc.pdf" and destPath "out", the result is "out\doc.pdf.sig"
            // when detached and "out\doc.pdf.p7s" otherwise; a null destPath gives just the bare
            // file name, relative to the current directory.
            string destFileName = Path.Combine(destPath ?? string.Empty, Path.GetFileName(srcFileName) + (m_detached ? ".sig" : ".p7s"));
            string tempFileName = Path.Combine(destPath ?? string.Empty, Path.GetFileName(srcFileName) + ".tmp");
            using (Stream fileSrcStream = new FileStream(srcFileName, FileMode.Open, FileAccess.Read))
                using (Stream fileDestStream = new FileStream(m_resultInBase64 ? tempFileName : destFileName, FileMode.Create, FileAccess.ReadWrite))
                    m_typeSign.Sign(fileSrcStream, fileDestStream);

            if (m_resultInBase64)
            {
                // The temp file was closed when the first block ended. Disposing the CryptoStream
                // first flushes its final base64 block before the destination file closes.
                using (Stream fileSrcStream = new FileStream(tempFileName, FileMode.Open, FileAccess.Read))
                    using (Stream fileDestStream = new FileStream(destFileName, FileMode.Create, FileAccess.Write))
                        using (Stream fileDestStreamwithCrypt = new CryptoStream(fileDestStream, new ToBase64Transform(), CryptoStreamMode.Write))
                            CopyStream(fileSrcStream, fileDestStreamwithCrypt);
                // A failed delete is ignored because the signed output file is already complete.
                try
                {
                    File.Delete(tempFileName);
                }
                catch (Exception) { }                
            }

            return destFileName;
        }

        public string Hash(string srcFileName)
        {
            using (Stream fileSrcStream = new FileStream(srcFileName, FileMode.Open, FileAccess.Read))
                return Hash(fileSrcStream);
        }

        public string Hash(Stream data)
        {
            using (Stream memDestStream = new MemoryStream())
            {
                m_typeSign.Hash(data, memDestStream);
                byte[] buffer = ReadFullStream(memDestStream);
                return Convert.ToBase64String(buffer, Base64FormattingOptions.None);
            }
        }


    }
}
