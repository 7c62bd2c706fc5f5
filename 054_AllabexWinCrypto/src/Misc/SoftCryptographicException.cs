/*
 * Declares a public, serializable CryptographicException subtype, so existing catch blocks for
 * CryptographicException also catch it; all constructors pass straight to the base.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Allabex.WinCrypto.Misc
{
    [Serializable]
    public class SoftCryptographicException : CryptographicException
    {
        public SoftCryptographicException()
        {
        }

        public SoftCryptographicException(string message) : base(message)
        {
        }

        public SoftCryptographicException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor, used when a serialized instance is read back.
        /// </summary>
        protected SoftCryptographicException(
        SerializationInfo info,
        StreamingContext context
        )
            : base(info, context)
        {
        }
    }
}
