using System.Data;
using Allabex.DbClient.DataSchema;

namespace Allabex.Core.Data.DataSchema
{
    /// <summary>
    /// Tables of a result together with their schemas.
    /// </summary>
    public interface ISchemableRelationalOutcome : IRelationalOutcome
    {
        TableSchemaCollection DataSchema { get; set; }
    }
}
