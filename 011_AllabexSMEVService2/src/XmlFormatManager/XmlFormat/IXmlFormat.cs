using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;


/// <summary>
/// Интерфейс формата данных
/// </summary>
public interface IXmlFormat : IParentXmlFormat
{
    /// <summary>
    /// Обработчик документа
    /// </summary>
    XmlDocumentProcessing DocumentProcessing { get; }
    /// <summary>
    /// Парент формат
    /// </summary>
    IParentXmlFormat ParentFormat { get; }
    /// <summary>
    /// xml элемент
    /// </summary>
    XmlElement Element { get; }

    /// <summary>
    /// Returns a result code rather than a bool, so callers can tell a missing format or
    /// unsupported content apart from a failure.
    /// </summary>
    Task<XmlProcessingResult> ProcessingAsync(CancellationToken cancellationToken);
}
