using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Сведения формата XML, имеющего дочерние XmlElement.
    /// </summary>
    public abstract class ParentXmlFormat : IParentXmlFormat
    {
        /// <summary>
        /// Дочерние форматы.
        /// </summary>
        public List<IXmlFormat> ChildFormats { get; } = new();

        /// <summary>
        /// Дочерние XmlElement.
        /// </summary>
        public List<XmlElement> ChildElements { get; } = new();
    }
}
