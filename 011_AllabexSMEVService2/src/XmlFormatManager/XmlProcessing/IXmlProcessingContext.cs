/*
 * Exposes connection settings and a link, plus a replaceable logger and an untyped tag for
 * processing steps.
 */
using Allabex.DbClient;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;

public interface IXmlProcessingContext
{
    ConnectionSettings СonnectionSettings { get; }
    string Link { get; }
    SessionLogger Logger { get; set; }
    object Tag { get; set; }
}
