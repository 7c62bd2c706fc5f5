using System;
using System.Collections.Generic;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    public static partial class DataProvider
    {
        private static Func<DbUserContext, DbAccess> s_dbAccessFactory;
        private static Func<IEnumerable<DbAccess>> s_dbAccessesFactory;

        /// <summary>
        /// Sets how the host makes the data access of a user and data source type
        /// (<paramref name="dbAccessFactory"/>) and all its data accesses
        /// (<paramref name="dbAccessesFactory"/>), e.g. from its container.
        /// </summary>
        public static void RegisterDbAccessFactory(Func<DbUserContext, DbAccess> dbAccessFactory, Func<IEnumerable<DbAccess>> dbAccessesFactory)
        {
            s_dbAccessFactory = dbAccessFactory;
            s_dbAccessesFactory = dbAccessesFactory;
        }

        /// <summary>
        /// The data access the host's factory makes for <paramref name="context"/>; null when the host
        /// registered none.
        /// </summary>
        public static DbAccess ResolveDbAccess(DbUserContext context)
        {
            var factory = s_dbAccessFactory;
            return factory == null ? null : factory(context);
        }

        /// <summary>
        /// All the data accesses of the host's factory; empty when the host registered none.
        /// </summary>
        public static IEnumerable<DbAccess> ResolveDbAccesses()
        {
            var factory = s_dbAccessesFactory;
            return factory == null ? new DbAccess[0] : factory();
        }
    }
}
