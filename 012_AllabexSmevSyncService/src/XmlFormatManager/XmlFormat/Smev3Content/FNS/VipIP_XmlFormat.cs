/*
 * Handles FNSVipIPResponse elements in any of three namespace versions. IsVipIP accepts an element
 * only when both its local name and its namespace match. Processing picks the matching info type
 * through GetInfoType and passes it to the inherited Smev3InfoTypeSave, reading nothing else from
 * the element.
 */
using System;
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS
{
    /// <summary>
    /// Реализует загрузку и обработку данных Выписка из ЕГРИП.
    /// </summary>
    public class VipIP_XmlFormat : Smev3XmlFormat
    {
        public VipIP_XmlFormat(
        XmlDocumentProcessing documentProcessing,
        IParentXmlFormat parentFormat,
        XmlElement element)
        : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsVipIP(XmlElement element)
        {
            // The local name is fixed; the three accepted namespaces differ only in their version
            // segment, and each is compared exactly.
            return (element.LocalName == "FNSVipIPResponse") 
                && 
                (
                element.NamespaceURI == "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.2" 
                || element.NamespaceURI == "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.5" 
                || element.NamespaceURI == "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.6"
                );
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(GetInfoType(Element));
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Only the namespace is checked; for example, an element in the .../4.0.5 namespace yields
        /// VipIP_Global_4_0_5.
        /// </summary>
        private static SMU.DomainObjects.Smev3.Smev3InfoType GetInfoType(XmlElement element)
        {
            switch (element.NamespaceURI)
            {
                case "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.2":
                    return SMU.DomainObjects.Smev3.Smev3InfoType.VipIP_Global_4_0_2;
                case "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.5":
                    return SMU.DomainObjects.Smev3.Smev3InfoType.VipIP_Global_4_0_5;
                case "urn://x-artefacts-fns-vipip-tosmv-ru/311-15/4.0.6":
                    return SMU.DomainObjects.Smev3.Smev3InfoType.VipIP_Global_4_0_6;
                // Any namespace not listed throws NotSupportedException, so a namespace added to
                // IsVipIP also needs a case here.
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
