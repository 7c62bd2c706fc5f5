using System.Data.Common;

namespace Allabex.ApplicationUpdate.Mono
{
    public static class DataExtensions
    {
        /// <summary>
        /// The database a connection string names ("Initial Catalog" or "Database"); null when it
        /// names none.
        /// </summary>
        public static string Database(this DbConnectionStringBuilder builder)
        {
            object value;
            if (builder.TryGetValue("Initial Catalog", out value) || builder.TryGetValue("Database", out value))
                return value as string;
            return null;
        }
    }
}
