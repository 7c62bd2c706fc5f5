/*
 * Declares a tree of XML formats. Each format wraps one XmlElement, links to its parent, holds
 * child formats and elements, and returns a Processing outcome.
 */
using Allabex.SMEV.Service.XmlFormatManager.XmlProcessing;
using System.Collections.Generic;
using System.Xml;

namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat
{
	public interface IXmlFormat : IParentXmlFormat
	{
		XmlDocumentProcessing DocumentProcessing { get; }
		IParentXmlFormat ParentFormat { get; }
		XmlElement Element { get; }

		XmlProcessingResult Processing();
	}



	public interface IParentXmlFormat
	{
		List<IXmlFormat> ChildFormats { get; }
		List<XmlElement> ChildElements { get; }
	}
}
