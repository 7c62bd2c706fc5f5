using System.Collections.Generic;
using System.Data;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// What <see cref="LocalDbUtils.WriteTableToLocalBase"/> writes: the table (its columns and rows), the file of
    /// the local database, the name of the table there and the statements that create its indexes.
    /// </summary>
    public class LocalDbTableWriteContext
    {
        public DataTable Data { get; set; }

        public string LocalDbPath { get; set; }

        public string TableName { get; set; }

        public List<string> Indexes { get; set; }
    }
}
