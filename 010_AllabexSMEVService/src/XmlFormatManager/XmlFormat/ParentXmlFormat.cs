using System.Collections.Generic;
using System.Xml;

namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Базовый класс родительского формата XML.
    /// </summary>
    public abstract class ParentXmlFormat : IParentXmlFormat
    {
        /// <summary>
        /// Дочерние форматы XML.
        /// </summary>
        public List<IXmlFormat> ChildFormats { get; } = new List<IXmlFormat>();

        /// <summary>
        /// Дочерние элементы XML.
        /// </summary>
        public List<XmlElement> ChildElements { get; } = new List<XmlElement>();
    }
}
