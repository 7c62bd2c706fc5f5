/*
 * Declares a serializable exception visible only inside its assembly, with the standard
 * constructor set; each constructor passes its arguments unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.WinCrypto.Misc
{
    [Serializable]
    class PrivateKeyNotFoundException : Exception
    {
        public PrivateKeyNotFoundException()
        {
        }

        public PrivateKeyNotFoundException(string message) : base(message)
        {
        }

		public PrivateKeyNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor, used when a serialized instance is read back.
        /// </summary>
        protected PrivateKeyNotFoundException(
        SerializationInfo info,
        StreamingContext context
        )
            : base(info, context)
        {
        }
    }
}
