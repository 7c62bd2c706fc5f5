using System;
using System.Collections.Generic;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    public static partial class DataProvider
    {
        private static readonly Dictionary<DataSourceTypes, Type> s_dataAccesses = new Dictionary<DataSourceTypes, Type>();

        /// <summary>
        /// The application reaches servers of <paramref name="dataSourceType"/> through
        /// <typeparamref name="TDataAccess"/>; with <paramref name="replace"/> unset an access
        /// registered before for that kind is kept.
        /// </summary>
        public static void RegisterDataAccess<TDataAccess>(DataSourceTypes dataSourceType, bool replace)
            where TDataAccess : new()
        {
            lock (s_dataAccesses)
            {
                if (replace || !s_dataAccesses.ContainsKey(dataSourceType))
                    s_dataAccesses[dataSourceType] = typeof(TDataAccess);
            }
        }
    }
}
