using System;

namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// Error of parsing, compiling or calculating an expression; the message is a format with its arguments.
    /// </summary>
    [Serializable]
    public class EvaluationException : Exception
    {
        public EvaluationException(string messageFormat, params object[] args)
            : this(null, messageFormat, args)
        {
        }

        public EvaluationException(Exception innerException, string messageFormat, params object[] args)
            : base(args == null || args.Length == 0 ? messageFormat : string.Format(messageFormat, args), innerException)
        {
        }
    }
}
