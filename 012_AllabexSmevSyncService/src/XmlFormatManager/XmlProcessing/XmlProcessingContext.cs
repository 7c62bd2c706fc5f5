using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.WS;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing
{
    /// <summary>
    /// Контекст процесса обработки
    /// </summary>
    public class XmlProcessingContext : IXmlProcessingContext
    {
        /// <summary>
        /// Параметры подключения к базе данных
        /// </summary>
        public ConnectionSettings СonnectionSettings { get; set; }

        /// <summary>
        /// Ссылка
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Лог
        /// </summary>
        public SessionLogger Logger { get; set; }

        /// <summary>
        /// Обьект
        /// </summary>
        public object Tag { get; set; }
    }
}
