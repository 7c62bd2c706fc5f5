using Allabex.Core.Data;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Where a loader of <see cref="LoadDataModel2"/> reads from: the data source (null: none given)
    /// and whether the caller lets a cached copy serve (the loaders keep no cache and always read anew).
    /// </summary>
    public class LoadDataContext2
    {
        public LoadDataContext2(DataSource dataSource)
            : this(dataSource, true)
        {
        }

        public LoadDataContext2(DataSource dataSource, bool useCache)
        {
            DataSource = dataSource;
            UseCache = useCache;
        }

        public DataSource DataSource { get; }

        public bool UseCache { get; }
    }
}
