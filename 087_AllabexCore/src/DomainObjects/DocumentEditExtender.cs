// The document save (SaveDocumentAdapter) is built for net10.0 only.
#if !NETFRAMEWORK
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The older name of the temp-table column builder of the document save: each column as "name type",
    /// the type taken from the schema's table at the index, else from the data table.
    /// </summary>
    public static class DocumentEditExtender
    {
        public static List<string> CreateTempColumns(TableSchemaCollection dataSchema, DataSourceTypes dataSourceType, StringObjDictionary columns,
            DataTable table, string prefix, int tableIndex)
        {
            return SaveDocumentAdapter.CreateTempColumns(dataSchema, dataSourceType, columns, table, prefix, tableIndex);
        }

        /// <summary>
        /// The columns of the table given by name (columns) and the names they get in the temp table (names), in pairs.
        /// </summary>
        public static List<string> CreateTempColumns(TableSchemaCollection dataSchema, DataSourceTypes dataSourceType, string[] columns, string[] names,
            DataTable table, string prefix, int tableIndex)
        {
            var pairs = new StringObjDictionary();
            for (var i = 0; i < columns.Length; i++)
            {
                pairs.Add(columns[i], names[i]);
            }
            return SaveDocumentAdapter.CreateTempColumns(dataSchema, dataSourceType, pairs, table, prefix, tableIndex);
        }
    }
}
#endif
