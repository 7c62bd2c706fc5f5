/*
 * Context passed to XML processing: connection settings, a link string, a replaceable session
 * logger and a free-form Tag object.
 */
using Allabex.Core.Data;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service.XmlFormatManager.XmlProcessing
{
	public interface IXmlProcessingContext
	{
		ConnectionSettings СonnectionSettings { get; }
		string Link { get; }
		SessionLogger Logger { get; set; }
		object Tag { get; set; }
	}
}
