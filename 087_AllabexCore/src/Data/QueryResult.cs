using System;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Outcome of a command that changes data: a result code (0 when it went through), and the message
    /// or value the command gave back.
    /// </summary>
    [Serializable]
    public class QueryResult
    {
        public QueryResult()
        {
        }

        public QueryResult(int result)
        {
            Result = result;
        }

        public QueryResult(int result, string message)
        {
            Result = result;
            Message = message;
        }

        /// <summary>
        /// A result that carries the value the command returned.
        /// </summary>
        public QueryResult(string value)
        {
            Value = value;
        }

        public int Result { get; set; }

        public string Message { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Code of the outcome (an error code, or a check's verdict).
        /// </summary>
        public int Code { get; set; }
    }
}
