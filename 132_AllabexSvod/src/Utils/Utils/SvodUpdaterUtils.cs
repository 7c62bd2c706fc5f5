using Allabex.Core.Data;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// The texts the update screens name what they update by.
    /// </summary>
    public static class SvodUpdaterUtils
    {
        /// <summary>The database <paramref name="dataSource"/> reaches, as server.database (the form the tasks name a database in).</summary>
        public static string DataBase(DataSource dataSource)
        {
            return dataSource.Connection.Server + "." + dataSource.Connection.DataBase;
        }
    }
}
