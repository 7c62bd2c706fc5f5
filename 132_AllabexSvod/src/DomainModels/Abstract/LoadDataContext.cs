using Allabex.Core.Data;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// How a loader of <see cref="LoadDataModel"/> or <see cref="LoadFormDataModel"/> reads: the data
    /// source (when the loader is not given one apart), whether the caller lets a copy it already has
    /// serve (<see cref="IsExists"/>) and how the documents' cache is used. The loaders keep no cache
    /// and always read anew.
    /// </summary>
    public class LoadDataContext
    {
        public LoadDataContext()
            : this(true)
        {
        }

        public LoadDataContext(DataSource dataSource)
            : this(true)
        {
            DataSource = dataSource;
        }

        public LoadDataContext(bool isExists)
            : this(isExists, CACHE_MODE.DontUse)
        {
        }

        public LoadDataContext(bool isExists, CACHE_MODE documentsCacheMode)
        {
            IsExists = isExists;
            DocumentsCacheMode = documentsCacheMode;
        }

        public DataSource DataSource { get; }

        public bool IsExists { get; }

        public CACHE_MODE DocumentsCacheMode { get; }
    }
}
