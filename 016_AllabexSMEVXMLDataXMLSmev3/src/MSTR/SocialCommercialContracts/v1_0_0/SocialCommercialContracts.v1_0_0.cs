using Allabex.SMEV.XML.XML;
using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_0
{
    public class SocialCommercialContracts_v1_0_0
    {
        public const string NAMESPACE = "urn://x-artefacts-mstr-regional-SocialCommercialContracts/root/1.0.0";

        public SocialCommercialContracts_v1_0_0() { }

        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/MSTR/SocialCommercialContracts/v1_0_0/SocialCommercialContracts-root.xsd");

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = SocialCommercialContractsСommons_v1_0_0.NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute("RequestData", Namespace = "urn://x-artefacts-mstr-regional-SocialCommercialContracts/root/1.0.0", IsNullable = false)]
        public partial class RequestData : SocialCommercialContractsСommons_v1_0_0.RequestDataType
        {
            public RequestData()
            {
                this.Namespaces.Add("tns", NAMESPACE);
            }
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = SocialCommercialContractsСommons_v1_0_0.NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute("ResponseData", Namespace = "urn://x-artefacts-mstr-regional-SocialCommercialContracts/root/1.0.0", IsNullable = false)]
        public partial class ResponseData : SocialCommercialContractsСommons_v1_0_0.ResponseDataType
        {
            public ResponseData()
            {
                this.Namespaces.Add("tns", NAMESPACE);
            }
        }
    }
}
