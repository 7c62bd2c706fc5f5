/*
 * Delegates for XML format lookup: one maps an element to a format type.
 */
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using System.Xml;


namespace Allabex.SMEV.Service2.XmlFormatManager;

public delegate Type GetXmlFormatType(XmlElement element);
/// <summary>
/// Builds a format bound to its processing document, parent format and element.
/// </summary>
public delegate IXmlFormat GetXmlFormat(XmlDocumentProcessing documentProcessing,
                                        IParentXmlFormat parentFormat,
                                        XmlElement element);
