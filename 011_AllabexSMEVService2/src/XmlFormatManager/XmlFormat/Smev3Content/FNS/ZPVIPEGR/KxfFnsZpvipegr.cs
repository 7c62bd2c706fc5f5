/*
 * Sends root elements named ZPVIPEGRResponse in the zpvipegr 4.0.1 namespace to
 * FnsZpvipegr_XmlFormat.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZPVIPEGR
{
    /// <inheritdoc/>
    public class KxfFnsZpvipegr : KnownXmlFormat<FnsZpvipegr_XmlFormat>
    {
        /// <inheritdoc/>
        public KxfFnsZpvipegr()
        {
            XmlElements.Add("ZPVIPEGRResponse", "urn://x-artefacts-fns-zpvipegr/root/750-08/4.0.1");
        }
    }
}
