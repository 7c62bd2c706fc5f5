using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
namespace Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v1_0_0
{
    public class IssuanceDocuments_v1_0_0
    {
        /// <summary>
        /// Пространство имен
        /// </summary>
        public const string NAMESPACE = "urn://x-artefacts-allabex-ru/issuance-documents/1.0.0";

        /// <summary>
        /// XSD
        /// </summary>
        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ALLABEX/IssuanceDocuments/v1_0_0/issuance-documents-v1_0_0.xsd");
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v1_0_0.NAMESPACE)]
        [XmlRootAttribute("IssuanceDocumentsRequest", Namespace = IssuanceDocuments_v1_0_0.NAMESPACE, IsNullable = false)]
        public class TIssuanceDocumentsRequest
        {
            /// <summary>
            /// Номер запроса ЭЛК
            /// </summary>
            [XmlElementAttribute("ElkOrderNumber", typeof(long))]
            [XmlElementAttribute("RequestID", typeof(string))]
            public object NumberID { get; set; }

            /// <summary>
            /// Описание декларанта. Заполняется элементом, соответствующим типу декларанта (ФЛ, РП_ФЛ, РП_ЮЛ)
            /// </summary>
            [XmlElementAttribute("DeclarantFL", typeof(IssuanceDocumentsTypes_v1_0_0.TDeclarantFL))]
            [XmlElementAttribute("RepresentativeFL", typeof(IssuanceDocumentsTypes_v1_0_0.TRepresentativeFL))]
            [XmlElementAttribute("RepresentativeUL", typeof(IssuanceDocumentsTypes_v1_0_0.TRepresentativeUL))]
            public object DeclarantFL { get; set; }

            /// <summary>
            /// Описание документов 
            /// </summary>
            [XmlElementAttribute("RequestDocument")]
            public IssuanceDocumentsTypes_v1_0_0.TRequestDocument RequestDocument { get; set; }

            /// <summary>
            /// Код
            /// </summary>
            [XmlAttributeAttribute("ISC", DataType = "normalizedString")]
            public string ISC { get; set; }

            /// <summary>
            /// ОКТМО
            /// </summary>
            [XmlAttributeAttribute("OKTMO", DataType = "normalizedString")]
            public string OKTMO { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v1_0_0.NAMESPACE)]
        [XmlRootAttribute("IssuanceDocumentsResponse", Namespace = IssuanceDocuments_v1_0_0.NAMESPACE, IsNullable = false)]
        public class TIssuanceDocumentsResponse : Allabex.SMEV.XML.XML.Xml
        {
            public TIssuanceDocumentsResponse() : base()
            {
                Namespaces.Add("idn", NAMESPACE);
                Namespaces.Add("idnt", "urn://x-artefacts-allabex-ru/issuance-documents/types/1.0.0");
            }

            /// <summary>
            /// Номер запроса ЭЛК
            /// </summary>
            [XmlElementAttribute("ElkOrderNumber", typeof(long))]
            [XmlElementAttribute("RequestID", typeof(string))]
            public object NumberID { get; set; }

            /// <summary>
            /// Приложение
            /// </summary>
            [XmlElementAttribute("Attachment")]
            public IssuanceDocumentsTypes_v1_0_0.TFileSign Attachment { get; set; }

            /// <summary>
            /// Код
            /// </summary>
            [XmlAttributeAttribute("ISC", DataType = "normalizedString")]
            public string ISC { get; set; }

            /// <summary>
            /// ОКТМО
            /// </summary>
            [XmlAttributeAttribute("OKTMO", DataType = "normalizedString")]
            public string OKTMO { get; set; }
        }
    }
}
