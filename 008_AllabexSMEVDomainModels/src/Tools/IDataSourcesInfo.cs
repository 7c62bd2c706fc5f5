using System.Collections.Concurrent;
using Allabex.Core.Data;

namespace Allabex.SMEV.DomainModels.Tools
{
    /// <summary>
    /// Информация об источниках данных
    /// </summary>
    public interface IDataSourcesInfo
    {
        /// <summary>
        /// Основной источник данных
        /// </summary>
        DataSource MainDataSource { get; }

        /// <summary>
        /// Альтернативные источники данных
        /// </summary>
        ConcurrentBag<DataSource> AlternativeDataSources { get; }
    }
}
