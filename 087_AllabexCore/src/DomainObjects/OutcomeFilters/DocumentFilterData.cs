using System;
using System.Data;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.DomainObjects.OutcomeFilters
{
    /// <summary>
    /// The document an action works on: the code of the document form, the document's tables as the
    /// client holds them and the schemas of those tables.
    /// </summary>
    [Serializable]
    public class DocumentFilterData
    {
        /// <summary>
        /// Code of the document form.
        /// </summary>
        public string DocCode { get; set; }

        /// <summary>
        /// The tables of the document, passed to the action.
        /// </summary>
        public DataSet DocumentData { get; set; }

        /// <summary>
        /// Schemas of the tables of <see cref="DocumentData"/>.
        /// </summary>
        public TableSchemaCollection TableSchema { get; set; }
    }
}
