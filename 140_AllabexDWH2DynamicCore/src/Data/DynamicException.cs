using System;

namespace Allabex.DWH2.Dynamic.Core.Data
{
    /// <summary>
    /// Error of the dynamic data layer.
    /// </summary>
    [Serializable]
    public class DynamicException : Exception
    {
        public DynamicException(string message) : base(message)
        {
        }

        public DynamicException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
