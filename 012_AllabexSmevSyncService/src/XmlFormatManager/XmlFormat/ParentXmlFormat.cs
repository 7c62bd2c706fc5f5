using System.Collections.Generic;
using System.Xml;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Родительский класс для XML протоколов
    /// </summary>
    public abstract class ParentXmlFormat : IParentXmlFormat
    {
        /// <summary>
        /// Список дочерних XML протоколов
        /// </summary>
        public List<IXmlFormat> ChildFormats
        {
            // The list is created once per instance and never replaced; formats add themselves to
            // it in the XmlFormat constructor.
            get { return _childFormats; }
        }

        /// <summary>
        /// Список дочерних XML элементов
        /// </summary>
        public List<XmlElement> ChildElements
        {
            // Callers fill this list by reference. For example, SoapXmlFormat adds the SOAP bodies
            // here before the walk descends.
            get { return _childElements; }
        }

        private readonly List<IXmlFormat> _childFormats = new List<IXmlFormat>();
        private readonly List<XmlElement> _childElements = new List<XmlElement>();
    }
}
