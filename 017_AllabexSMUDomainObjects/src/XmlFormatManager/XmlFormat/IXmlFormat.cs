using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using System.Xml;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Предоставляет методы для обработки формата СМЭВ.
    /// </summary>
    public interface IXmlFormat : IParentXmlFormat
    {
        /// <summary>
        /// Получает обработчик документа.
        /// </summary>
        XmlDocumentProcessing DocumentProcessing { get; }

        /// <summary>
        /// Получает родительский формат.
        /// </summary>
        IParentXmlFormat ParentFormat { get; }

        /// <summary>
        /// Получает элемент содержащий данные формата.
        /// </summary>
        XmlElement Element { get; }

        /// <summary>
        /// Выполняет обработку формата.
        /// </summary>
        /// <returns>результат обработки формата.</returns>
        XmlProcessingResult Processing();
    }
}
