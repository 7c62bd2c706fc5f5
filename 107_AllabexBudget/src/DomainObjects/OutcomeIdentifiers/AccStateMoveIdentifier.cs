using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The movements on the chosen accounts (their links in Links).
    /// </summary>
    [Serializable]
    public class AccStateMoveIdentifier : DocumentListIdentifier
    {
        /// <summary>
        /// Name of the server's temporary table the movements are gathered in (SQL Server's query); the
        /// PostgreSQL query gives its rows directly.
        /// </summary>
        public string TableName { get; set; }
    }
}
