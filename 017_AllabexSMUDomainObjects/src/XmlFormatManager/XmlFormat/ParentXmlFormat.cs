/*
 * Holds the child formats and child XML elements of one node in a tree of format handlers.
 */
using System.Collections.Generic;
using System.Xml;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat
{
    public abstract class ParentXmlFormat : IParentXmlFormat
    {
        /// <summary>
        /// These lists are never replaced; callers change them in place, as the XmlFormat
        /// constructor does.
        /// </summary>
        readonly List<IXmlFormat> _childFormats = new List<IXmlFormat>();

        public List<IXmlFormat> ChildFormats
        {
            get { return _childFormats; }
        }
        readonly List<XmlElement> _childElements = new List<XmlElement>();
        public List<XmlElement> ChildElements
        {
            get { return _childElements; }
        }
    }
}
