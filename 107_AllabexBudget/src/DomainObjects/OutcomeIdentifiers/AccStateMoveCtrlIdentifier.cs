using System;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The movements that control a document's movement on an account: the arguments of the query by
    /// name (nLink the account, nDocLink the document, nObject, dDate, cField, cGrpVars, cGrpVals).
    /// </summary>
    [Serializable]
    public class AccStateMoveCtrlIdentifier : DocumentListIdentifier
    {
        public SerializableStringDictionary SpParameters { get; set; }

        /// <summary>
        /// Name of the server's temporary table the movements are gathered in (SQL Server's query); the
        /// PostgreSQL query gives its rows directly.
        /// </summary>
        public string TableName { get; set; }
    }
}
