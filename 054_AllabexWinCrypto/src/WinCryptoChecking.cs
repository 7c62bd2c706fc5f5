/*
 * An abstract AsymmetricAlgorithm base whose subclasses implement a void Check of a signature
 * stream against a data stream.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using Allabex.WinCrypto.Misc;

namespace Allabex.WinCrypto
{
    public abstract class WinCryptoChecking : AsymmetricAlgorithm
    {
        public abstract void Check(Stream data, Stream signature);
    }
}
