using Allabex.DbClient;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.DomainObjects.Caching
{
    /// <summary>
    /// A cache session call together with what the call needs of the list: its schema, matching
    /// rules, mark column, columns, the schema of the never-cached columns and the schema of the
    /// records being applied.
    /// </summary>
    public interface ICacheContext : IDbSessionContext
    {
        void Deconstruct(out TableSchema tableSchema, out DocumentListAdjuster dataAdjuster, out string columnChecked, out string[] columns,
            out TableSchema tableSchemaNoCache, out TableSchema updTableSchema);
    }
}
