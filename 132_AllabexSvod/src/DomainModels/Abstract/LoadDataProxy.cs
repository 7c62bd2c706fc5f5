using System.Collections.Concurrent;
using Allabex.Core.Data;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Промежуточный класс загрузки моделей: what presenters load through the models, here the progress
    /// messages of the long operations (by the operation's guid, on its data source).
    /// </summary>
    public class LoadDataProxy
    {
        private readonly ConcurrentDictionary<(string, Guid), string> m_progressMessages = new ConcurrentDictionary<(string, Guid), string>();

        /// <summary>
        /// The operation <paramref name="guid"/> tells how far it is.
        /// </summary>
        public void SetStrProgressMessage(DataSource dataSource, Guid guid, string message)
        {
            m_progressMessages[(dataSource?.ToString(), guid)] = message;
        }

        /// <summary>
        /// The last progress message of the operation <paramref name="guid"/>; empty when it told none.
        /// </summary>
        public string GetStrProgressMessage(DataSource dataSource, Guid guid)
        {
            return m_progressMessages.TryGetValue((dataSource?.ToString(), guid), out string message) ? message : string.Empty;
        }
    }
}
