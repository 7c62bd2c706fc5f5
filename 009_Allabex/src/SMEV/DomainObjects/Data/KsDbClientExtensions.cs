using System;
using Allabex.DbClient;

namespace Allabex.SMEV.DomainObjects.Data
{
    /// <summary>
    /// Helpers shared by the database clients.
    /// </summary>
    public static class KsDbClientExtensions
    {
        /// <summary>
        /// The exception the clients throw for a kind of server they have no query text for.
        /// </summary>
        public static NotSupportedException NotSupportedException(DataSourceTypes dataSourceType)
        {
            return new NotSupportedException($"Источник данных {dataSourceType} не поддерживается.");
        }
    }
}
