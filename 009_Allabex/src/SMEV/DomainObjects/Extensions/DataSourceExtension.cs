/*
 * Builds DataSource and CommandArguments objects from connection settings, and compares or
 * inspects data sources without touching a database.
 */
using Allabex.Core.Data;
using Allabex.DbClient;
using Allabex.IdentityModel.Configuration;

namespace Allabex.SMEV.DomainObjects.Extensions
{
    public static class DataSourceExtension
    {
        /// <summary>
        /// When no method is given, AuthenticationMethod gets the type's default value.
        /// </summary>
        public static DataSource CreateDataSource(this ConnectionSettings connectionSettings, AuthenticationMethod authenticationMethod = default)
        {
            var dataSource = new DataSource(connectionSettings)
            {
                AuthenticationMethod = authenticationMethod,
            };
            return dataSource;
        }

        public static CommandArguments CreateCommandArguments(this DataSource dataSource)
        {
            return new CommandArguments(dataSource);
        }

        /// <summary>
        /// Two nulls count as equal and one null as unequal. Otherwise the sources match only when
        /// Connection, Id, ComplexId and IsMain are all equal; other members play no part.
        /// </summary>
        public static bool EqualsDataSource(this DataSource dataSource, DataSource otherDataSource)
        {
            if (dataSource == null && otherDataSource == null) return true;
            if (dataSource == null || otherDataSource == null) return false;

            return dataSource.Connection == otherDataSource.Connection
                && dataSource.Id == otherDataSource.Id
                && dataSource.ComplexId == otherDataSource.ComplexId
                && dataSource.IsMain == otherDataSource.IsMain;
        }

        public static bool IsGeneralAdmin(this DataSource dataSource)
        {
            // Returns false rather than throwing when the source or its ConnectionSettings is
            // null, or when the flag is not true.
            return dataSource?.ConnectionSettings?.UserIsGeneralAdmin == true;
        }
    }
}
