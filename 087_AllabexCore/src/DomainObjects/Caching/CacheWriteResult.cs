using System;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.DomainObjects.Caching
{
    /// <summary>
    /// What writing a table of a result to the cache did.
    /// </summary>
    [Serializable]
    public class CacheWriteResult
    {
        public CacheWriteResult()
        {
        }

        public CacheWriteResult(TableSchema tableSchema, int tableIndex, int rowCount)
        {
            TableSchema = tableSchema;
            TableIndex = tableIndex;
            RowCount = rowCount;
        }

        public TableSchema TableSchema { get; set; }

        public int TableIndex { get; set; }

        /// <summary>
        /// Rows written.
        /// </summary>
        public int RowCount { get; set; }
    }
}
