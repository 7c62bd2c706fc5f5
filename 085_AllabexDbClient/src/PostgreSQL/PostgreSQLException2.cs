using System;

namespace Allabex.DbClient.PostgreSQL
{
    /// <summary>
    /// An error the PostgreSQL server reported, with its SQLSTATE code.
    /// </summary>
    [Serializable]
    public class PostgreSQLException2 : Exception
    {
        public PostgreSQLException2(string message, string sqlState, Exception innerException)
            : base(message, innerException)
        {
            SqlState = sqlState;
        }

        /// <summary>
        /// SQLSTATE code of the error.
        /// </summary>
        public string SqlState { get; }
    }
}
