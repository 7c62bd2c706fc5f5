using System;

namespace Allabex.Budget.DataPrimitivesParser
{
    /// <summary>
    /// A template or primitive that cannot be turned into an expression: an unknown or circular
    /// reference to a primitive, or an invalid regular expression.
    /// </summary>
    [Serializable]
    public class ParserException : Exception
    {
        public ParserException(string message) : base(message)
        {
        }

        public ParserException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
