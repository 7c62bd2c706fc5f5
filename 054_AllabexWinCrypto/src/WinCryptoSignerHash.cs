/*
 * Signs a precomputed hash: its bytes are wrapped in a memory stream and given to a hash-signing
 * strategy, and the strategy's output is returned as a byte array.
 */
using System.IO;

namespace Allabex.WinCrypto
{
    public class WinCryptoSignerHash : WinCryptoSigner
    {
        public WinCryptoSignerHash(WinCryptoArgs args)
            : base(args)
        {
            m_typeSign = new WinCryptoTypeSignHash(args);
        }

        public byte[] Sign(byte[] hash)
        {
            using (Stream memDestStream = new MemoryStream())
                using (Stream fileSrcStream = new MemoryStream(hash))
                {
                    m_typeSign.Sign(fileSrcStream, memDestStream);
                    return ReadFullStream(memDestStream);
                }            
        }
    }
}
