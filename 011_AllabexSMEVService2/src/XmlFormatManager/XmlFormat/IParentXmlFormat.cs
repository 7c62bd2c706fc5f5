using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;

/// <summary>
/// Интерфейс формата xml данных в которых имеются дочерние формат данных
/// </summary>
public interface IParentXmlFormat
{
    /// <summary>
    /// Дочерние форматы
    /// </summary>
    List<IXmlFormat> ChildFormats { get; }
    /// <summary>
    /// Дочерние элементы (используются для тех xml элементоф для которых не был присвоен формат) 
    /// </summary>
    List<XmlElement> ChildElements { get; }
}
