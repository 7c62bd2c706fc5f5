using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// A string to string dictionary that serializes between the client and the server.
    /// </summary>
    [Serializable]
    public class SerializableStringDictionary : Dictionary<string, string>
    {
        public SerializableStringDictionary()
        {
        }

#if NETFRAMEWORK
        protected SerializableStringDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
#endif
    }
}
