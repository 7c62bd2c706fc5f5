using Allabex.Core.Data;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service.XmlFormatManager.XmlProcessing
{
    /// <summary>
    /// Контекст обработки.
    /// </summary>
    public class XmlProcessingContext : IXmlProcessingContext
    {
        /// <summary>
        /// Настоики подключения к БД.
        /// </summary>
        public ConnectionSettings СonnectionSettings { get; set; }

        /// <summary>
        /// Ссылка ПОКС.
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Логгер сессии.
        /// </summary>
        public SessionLogger Logger { get; set; }

        /// <summary>
        /// Словарь прочих параметров.
        /// </summary>
        public object Tag { get; set; }
    }
}
