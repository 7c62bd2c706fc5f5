using System.Collections.Generic;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons.DActionCode_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons.DRegionsRF_v1_0_0;
using Allabex.SMEV.XML.XML;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2
{
    public partial class EgrnStatement_v1_2_2
    {
        public const string NAMESPACE = "urn://x-artefacts-rosreestr-gov-ru/virtual-services/egrn-statement/1.2.2";
        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_2_2/rosreestr-statement.xsd");



        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("Request", Namespace = NAMESPACE, IsNullable = false)]
        public partial class requestType : Xml
            , EgrnStatement.IRequestType
        {
            public requestType() : base()
            {
                Namespaces.Add("tns", NAMESPACE);
            }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("region")]
            public dRegionsRF? Region { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnore()]
            public bool RegionSpecified { get => Region != null; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("externalNumber")]
            public string ExternalNumber { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnore()]
            public bool ExternalNumberSpecified { get => !string.IsNullOrWhiteSpace(ExternalNumber); }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("senderType")]
            public senderTypes? SenderType { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnore()]
            public bool SenderTypeSpecified { get => SenderType != null; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("actionCode")]
            public DActionCode? ActionCode { get; set; }
            /// <remarks/>
            [System.Xml.Serialization.XmlIgnore()]
            public bool ActionCodeSpecified { get => ActionCode != null; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Attachment")]
            public AttachmentRequestType Attachment { get; set; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class AttachmentRequestType
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("AttachmentFSLink")]
            [System.Xml.Serialization.XmlElementAttribute("IsMTOMAttachmentContent")]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("AttachmentTransferType")]
            public bool Item { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public AttachmentTransferType AttachmentTransferType { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("RequestDescription")]
            public TValidatedStructuredAttachmentFormat RequestDescription { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Statement")]
            public List<TValidatedStructuredAttachmentFormat> Statement { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("File")]
            public List<TStructuredAttachmentFormat> File { get; set; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class TValidatedStructuredAttachmentFormat
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("IsUnstructuredFormat")]
            public bool IsUnstructuredFormat { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("IsZippedPacket")]
            public bool IsZippedPacket { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("fileName")]
            public string FileName { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool FileNameSpecified { get => !string.IsNullOrWhiteSpace(FileName);  }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class TStructuredAttachmentFormat
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("IsUnstructuredFormat")]
            public bool IsUnstructuredFormat { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("IsZippedPacket")]
            public bool IsZippedPacket { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("fileName")]
            public string FileName { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool FileNameSpecified { get => !string.IsNullOrWhiteSpace(FileName); }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("Response", Namespace = NAMESPACE, IsNullable = false)]
        public partial class responseType : Xml
        {
            public responseType() : base()
            {
                Namespaces.Add("tns", NAMESPACE);
            }

            /// <summary>
            /// УИ запроса по входящему номеру
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("requestNumber")]
            public string RequestNumber { get; set; }
            /// <summary>
            /// УИ запроса по входящему номеру
            /// </summary>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool RequestNumberSpecified { get => !string.IsNullOrWhiteSpace(RequestNumber); }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("State")]
            public ResponseTypeState State { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("StateDescription")]
            public string StateDescription { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("StateParameter")]
            public List<ResponseTypeStateParameter> StateParameter { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Attachment")]
            public AttachmentResponseType Attachment { get; set; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ResponseTypeState
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("code")]
            public string Code { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("name")]
            public string Name { get; set; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ResponseTypeStateParameter
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Key")]
            public string Key { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("Value")]
            public string Value { get; set; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class AttachmentResponseType
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("AttachmentFSLink")]
            [System.Xml.Serialization.XmlElementAttribute("IsMTOMAttachmentContent")]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("AttachmentTransferType")]
            public bool Item { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public AttachmentTransferType AttachmentTransferType { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("ResultFile")]
            public List<TValidatedStructuredAttachmentFormat> ResultFile { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("File")]
            public List<TStructuredAttachmentFormat> File { get; set; }
        }





        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false, Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        public enum AttachmentTransferType
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("AttachmentFSLink")]
            AttachmentFSLink = 1,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("IsMTOMAttachmentContent")]
            IsMTOMAttachmentContent = 2,
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        public enum senderTypes
        {
            /// <remarks/>
            EPGU = 4,
            MFC = 1,
            BC = 5,
            Vedomstvo = 2,
            Other = 3,
        }
    }
}
