using System.Xml;
using System.Collections.Generic;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Предоставляет методы для работы с дочерними форматами.
    /// </summary>
    public interface IParentXmlFormat
    {
        /// <summary>
        /// Получает список дочерних форматов.
        /// </summary>
        List<IXmlFormat> ChildFormats { get; }

        /// <summary>
        /// Получает список дочерних элементов, которые осталось определить к какому формату они относятся.
        /// </summary>
        List<XmlElement> ChildElements { get; }
    }
}
