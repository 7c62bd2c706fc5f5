/*
 * Handles FNSVipULResponse elements in either of two namespace versions. IsVipUL accepts an
 * element only when both its local name and its namespace match. Processing picks the matching
 * info type through GetInfoType and passes it to the inherited Smev3InfoTypeSave, reading nothing
 * else from the element.
 */
using System;
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS
{
    /// <summary>
    /// Реализует загрузку и обработку данных Выписка из ЕГРЮЛ.
    /// </summary>
    public class VipUL_XmlFormat : Smev3XmlFormat
    {
        public VipUL_XmlFormat(
        XmlDocumentProcessing documentProcessing,
        IParentXmlFormat parentFormat,
        XmlElement element)
        : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsVipUL(XmlElement element)
        {
            return (element.LocalName == "FNSVipULResponse") 
                && 
                (
                element.NamespaceURI == "urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.2" 
                || element.NamespaceURI == "urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.6" 
                );
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(GetInfoType(Element));
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Only the namespace is checked; for example, an element in the .../4.0.6 namespace yields
        /// VipUL_Global_4_0_6.
        /// </summary>
        private static SMU.DomainObjects.Smev3.Smev3InfoType GetInfoType(XmlElement element)
        {
            switch (element.NamespaceURI)
            {
                case "urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.2":
                    return SMU.DomainObjects.Smev3.Smev3InfoType.VipUL_Global_4_0_2;
                case "urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.6":
                    return SMU.DomainObjects.Smev3.Smev3InfoType.VipUL_Global_4_0_6;               
                // Any namespace not listed throws NotSupportedException, so a namespace added to
                // IsVipUL also needs a case here.
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
