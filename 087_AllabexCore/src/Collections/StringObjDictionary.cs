using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// A dictionary of values of any type by name.
    /// </summary>
    [Serializable]
    public class StringObjDictionary : Dictionary<string, object>
    {
        public StringObjDictionary()
        {
        }

        protected StringObjDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
