using System.Collections.Concurrent;
using Allabex.Core.Data;

namespace Allabex.SMEV.DomainModels.Tools
{
    /// <summary>
    /// Holds the sources DataSourceFinder searches; the bag stays null until it is assigned.
    /// </summary>
    public class DataSourcesInfo : IDataSourcesInfo
    {
        /// <summary>
        /// Основной источник данных
        /// </summary>
        public DataSource MainDataSource { get; set; }

        /// <summary>
        /// Источники данных
        /// </summary>
        public ConcurrentBag<DataSource> AlternativeDataSources { get; set; }
    }
}
