/*
 * Carries connection settings, a link string, a settable session logger and a free-form tag object
 * for XML processing.
 */
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.WS;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing
{
    public interface IXmlProcessingContext
    {
        ConnectionSettings СonnectionSettings { get; }

        string Link { get; }

        SessionLogger Logger { get; set; }

        object Tag { get; set; }
    }
}
