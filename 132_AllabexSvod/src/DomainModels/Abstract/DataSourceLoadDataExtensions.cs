using Allabex.Core.Data;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Turns a data source into the context the loaders of <see cref="LoadDataModel2"/> read it by.
    /// </summary>
    public static class DataSourceLoadDataExtensions
    {
        /// <summary>The load context of <paramref name="dataSource"/> (the cache used).</summary>
        public static LoadDataContext2 ToLoadDataContext(this DataSource dataSource)
        {
            return new LoadDataContext2(dataSource);
        }
    }
}
