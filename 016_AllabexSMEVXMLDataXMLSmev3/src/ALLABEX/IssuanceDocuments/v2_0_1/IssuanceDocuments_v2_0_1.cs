using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v2_0_1
{
    /// <summary>
    /// Выдача документов, версия 2.0.1: запрос и ответ в конверте формы ЕПГУ (FormData) — заявление,
    /// отмена заявления, текстовое сообщение по заявлению и ответы на них.
    /// </summary>
    public class IssuanceDocuments_v2_0_1
    {
        /// <summary>
        /// Пространство имен
        /// </summary>
        public const string NAMESPACE = "urn://x-artefacts-allabex-ru/issuance-documents/2.0.1";

        /// <summary>
        /// XSD
        /// </summary>
        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ALLABEX/IssuanceDocuments/v2_0_1/issuance-documents-v2_0_1.xsd");

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        [XmlRootAttribute("FormDataRequest", Namespace = IssuanceDocuments_v2_0_1.NAMESPACE, IsNullable = false)]
        public class FormDataRequestType
        {
            /// <summary>
            /// Заявление, отмена заявления или текстовое сообщение
            /// </summary>
            [XmlElementAttribute("IssuanceDocumentsRequest", typeof(TIssuanceDocumentsRequest))]
            [XmlElementAttribute("cancelRequest", typeof(cancelRequestType))]
            [XmlElementAttribute("textRequest", typeof(textRequestType))]
            public object Item { get; set; }

            /// <summary>
            /// Среда ЕПГУ
            /// </summary>
            [XmlAttributeAttribute("env")]
            public EnvType Env { get; set; }

            /// <summary>
            /// Код
            /// </summary>
            [XmlAttributeAttribute("ISC", DataType = "normalizedString")]
            public string Isc { get; set; }

            /// <summary>
            /// ОКТМО
            /// </summary>
            [XmlAttributeAttribute("OKTMO", DataType = "normalizedString")]
            public string Oktmo { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        [XmlRootAttribute("FormDataResponse", Namespace = IssuanceDocuments_v2_0_1.NAMESPACE, IsNullable = false)]
        public class FormDataResponseType : Allabex.SMEV.XML.XML.Xml
        {
            public FormDataResponseType() : base()
            {
                Namespaces.Add("idn", NAMESPACE);
                Namespaces.Add("idnt", IssuanceDocumentsTypes_v2_0_1.NAMESPACE);
            }

            /// <summary>
            /// Изменение статуса заявления, ответ на отмену или на текстовое сообщение
            /// </summary>
            [XmlElementAttribute("cancelResponse", typeof(cancelResponseType))]
            [XmlElementAttribute("changeOrderInfo", typeof(changeOrderInfoType))]
            [XmlElementAttribute("textResponse", typeof(textResponseType))]
            public object Item { get; set; }

            /// <summary>
            /// Среда ЕПГУ
            /// </summary>
            [XmlAttributeAttribute("env")]
            public EnvType Env { get; set; }

            /// <summary>
            /// Код
            /// </summary>
            [XmlAttributeAttribute("ISC", DataType = "normalizedString")]
            public string Isc { get; set; }

            /// <summary>
            /// ОКТМО
            /// </summary>
            [XmlAttributeAttribute("OKTMO", DataType = "normalizedString")]
            public string Oktmo { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public class TIssuanceDocumentsRequest
        {
            /// <summary>
            /// Номер заявления ЕПГУ
            /// </summary>
            [XmlElementAttribute("OrderId")]
            public long OrderId { get; set; }

            /// <summary>
            /// Дата заявления
            /// </summary>
            [XmlElementAttribute("StatementDate", DataType = "date")]
            public DateTime StatementDate { get; set; }

            /// <summary>
            /// Код услуги
            /// </summary>
            [XmlElementAttribute("ServiceCode")]
            public string ServiceCode { get; set; }

            /// <summary>
            /// Код цели
            /// </summary>
            [XmlElementAttribute("TargetCode")]
            public string TargetCode { get; set; }

            /// <summary>
            /// Описание декларанта. Заполняется элементом, соответствующим типу декларанта (ФЛ, РП_ФЛ, РП_ЮЛ)
            /// </summary>
            [XmlElementAttribute("DeclarantFL", typeof(IssuanceDocumentsTypes_v2_0_1.TDeclarantFL))]
            [XmlElementAttribute("RepresentativeFL", typeof(IssuanceDocumentsTypes_v2_0_1.TRepresentativeFL))]
            [XmlElementAttribute("RepresentativeUL", typeof(IssuanceDocumentsTypes_v2_0_1.TRepresentativeUL))]
            public object DeclarantFL { get; set; }

            /// <summary>
            /// Описание документов
            /// </summary>
            [XmlElementAttribute("RequestDocument")]
            public IssuanceDocumentsTypes_v2_0_1.TRequestDocument RequestDocument { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public class cancelRequestType
        {
            /// <remarks/>
            [XmlElementAttribute("orderId")]
            public long OrderId { get; set; }

            /// <remarks/>
            [XmlElementAttribute("reason")]
            public string Reason { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public class textRequestType
        {
            /// <remarks/>
            [XmlElementAttribute("orderId")]
            public long OrderId { get; set; }

            /// <remarks/>
            [XmlElementAttribute("text")]
            public string Text { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public class cancelResponseType
        {
            /// <remarks/>
            [XmlElementAttribute("orderId")]
            public long OrderId { get; set; }

            /// <remarks/>
            [XmlElementAttribute("result")]
            public CancelResponseResultType Result { get; set; }

            /// <remarks/>
            [XmlElementAttribute("comment")]
            public string Comment { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public class textResponseType
        {
            /// <remarks/>
            [XmlElementAttribute("orderId")]
            public long OrderId { get; set; }

            /// <remarks/>
            [XmlElementAttribute("result")]
            public TextResponseResultType Result { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public class changeOrderInfoType
        {
            /// <remarks/>
            [XmlElementAttribute("orderId")]
            public orderIdType OrderId { get; set; }

            /// <remarks/>
            [XmlElementAttribute("statusCode")]
            public statusCodeType StatusCode { get; set; }

            /// <remarks/>
            [XmlElementAttribute("comment")]
            public string Comment { get; set; }

            /// <remarks/>
            [XmlElementAttribute("cancelAllowed")]
            public bool CancelAllowed { get; set; }

            /// <remarks/>
            [XmlElementAttribute("sendMessageAllowed")]
            public bool SendMessageAllowed { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public class orderIdType
        {
            /// <remarks/>
            [XmlElementAttribute("pguId")]
            public long PguId { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public class statusCodeType
        {
            /// <remarks/>
            [XmlElementAttribute("techCode")]
            public sbyte TechCode { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public enum EnvType
        {
            /// <remarks/>
            SVCDEV,

            /// <remarks/>
            TCOD,

            /// <remarks/>
            DEV,

            /// <remarks/>
            UAT,

            /// <remarks/>
            EXUAT,

            /// <remarks/>
            PROD,
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public enum CancelResponseResultType
        {
            /// <remarks/>
            inprogress,

            /// <remarks/>
            cancelled,

            /// <remarks/>
            error,
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [Serializable()]
        [XmlTypeAttribute(Namespace = IssuanceDocuments_v2_0_1.NAMESPACE)]
        public enum TextResponseResultType
        {
            /// <remarks/>
            OK,

            /// <remarks/>
            ERROR,
        }
    }
}
