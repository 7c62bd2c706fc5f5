using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.WS;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing
{
    /// <summary>
    /// Предоставляет методы для фиксации состояния обработки.
    /// </summary>
    public interface IXmlProcessingContext
    {
        /// <summary>
        /// Получает настройки соединения с БД.
        /// </summary>
        ConnectionSettings СonnectionSettings { get; }

        /// <summary>
        /// Получает ссылку на запись в журнале СМЭВ c обрабатываемым форматом.
        /// </summary>
        string Link { get; }

        /// <summary>
        /// Получает или указывает журнал обработки.
        /// </summary>
        SessionLogger Logger { get; set; }

        /// <summary>
        /// Получает или указывает значение определяющее дополнительную информацию.
        /// </summary>
        object Tag { get; set; }
    }
}
