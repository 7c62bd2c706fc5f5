using System;

namespace Allabex.Core.DomainObjects.Results
{
    /// <summary>
    /// Result of a call that gives back binary data.
    /// </summary>
    [Serializable]
    public class ByteArrayResult
    {
        public ByteArrayResult()
        {
        }

        public ByteArrayResult(byte[] value)
        {
            Value = value;
        }

        public byte[] Value { get; set; }
    }
}
