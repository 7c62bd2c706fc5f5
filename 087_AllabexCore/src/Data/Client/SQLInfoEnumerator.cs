#if NETFRAMEWORK
using System.Data;
using System.Data.Sql;
using System.Linq;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// Finds the MS SQL servers of the local network (the SQL Server Browser service).
    /// </summary>
    public class SQLInfoEnumerator
    {
        /// <summary>
        /// The servers found, as "server" or "server\instance".
        /// </summary>
        public string[] EnumerateSQLServers()
        {
            var table = SqlDataSourceEnumerator.Instance.GetDataSources();
            return table.Rows.Cast<DataRow>()
                .Select(row => row.IsNull("InstanceName") || string.IsNullOrEmpty(row["InstanceName"].ToString())
                    ? row["ServerName"].ToString()
                    : row["ServerName"] + "\\" + row["InstanceName"])
                .ToArray();
        }
    }
}
#endif
