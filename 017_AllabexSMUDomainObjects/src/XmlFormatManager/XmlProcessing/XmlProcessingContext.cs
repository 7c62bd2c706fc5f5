using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.WS;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing
{
    /// <summary> Контекст обработки XML документа </summary>
    public class XmlProcessingContext : IXmlProcessingContext
    {
        /// <summary>Настройки соединения с БД</summary>
        public ConnectionSettings СonnectionSettings { get; set; }
        /// <summary>id логирования запроса в БД</summary>
        public string Link { get; set; }
        /// <summary>Логгер сессии</summary>
        public SessionLogger Logger { get; set; }
        /// <summary>Теги</summary>
        public object Tag { get; set; }
    }
}
