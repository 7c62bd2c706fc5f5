/*
 * Settable bag for one processing run: connection settings, a link, a session logger and a tag,
 * all nullable and filled in by whoever builds it.
 */
using Allabex.DbClient;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing
{
    /// <summary>
    /// Контекст обработки формата XML, характеризующийся реализацией IParentXmlFormat.
    /// </summary>
    public class XmlProcessingContext : IXmlProcessingContext
    {

        #region IXmlProcessingContext

        public ConnectionSettings? СonnectionSettings { get; set; }

        public string? Link { get; set; }

        public SessionLogger? Logger { get; set; }

        public object? Tag { get; set; }

        #endregion

    }
}
