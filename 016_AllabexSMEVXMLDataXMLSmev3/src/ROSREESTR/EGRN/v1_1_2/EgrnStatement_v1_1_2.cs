using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2
{
   public partial class EgrnStatement_v1_1_2
    {
        public const string NAMESPACE = "urn://x-artefacts-rosreestr-gov-ru/virtual-services/egrn-statement/1.1.2";

        public EgrnStatement_v1_1_2()
        {

        }
       
        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_1_2/rosreestr-statement.xsd");

        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("Request", Namespace = NAMESPACE, IsNullable = false)]
        [Serializable()]
        [DesignerCategory("code")]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public partial class requestType : Xml, EgrnStatement.IRequestType
        {
          
            public requestType()
            {
                Namespaces.Add("tns", EgrnStatement_v1_1_2.NAMESPACE);
            }
            /// <remarks/>
            [XmlElement("region")]
            public dRegionsRF_v1_0_0.sRegionsRF? Region
            {
                get;
                set;
            }
            /// <remarks/>
            [XmlIgnore]
            public bool RegionSpecified
            {
                get => Region.HasValue;
            }
            /// <remarks/>
            [XmlElement("externalNumber")]
            public string ExternalNumber
            {
                get;
                set;
            }
            /// <remarks/>
            [XmlIgnore]
            public bool ExternalNumberSpecified
            {
                get => !string.IsNullOrWhiteSpace(ExternalNumber);
            }
            /// <remarks/>
            [XmlElement("senderType")]
            public senderTypes? SenderType
            {
                get;
                set;
            }
            /// <remarks/>
            [XmlIgnore]
            public bool SenderTypeSpecified
            {
                get => SenderType.HasValue;
            }
            /// <remarks/>
            [XmlElement("actionCode")]
            public DActionCode_v0_1.DActionCode? ActionCode
            {
                get;
                set;
            }
            /// <remarks/>
            [XmlIgnore]
            public bool ActionCodeSpecified
            {
                get => ActionCode.HasValue;
            }
            /// <remarks/>
            [XmlElement("Attachment")]
            public AttachmentRequestType Attachment
            {
                get;
                set;
            }
           
        }

        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [DesignerCategory("code")]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public partial class AttachmentRequestType
        {
            /// <remarks/>
            [XmlElement("AttachmentFSLink", typeof(bool))]
            [XmlElement("IsMTOMAttachmentContent", typeof(bool))]
            [XmlChoiceIdentifier("AttachmentTransferType")]
            public bool Item
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlIgnore]
            public AttachmentTransferType AttachmentTransferType
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("RequestDescription")]
            public TValidatedStructuredAttachmentFormat RequestDescription
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("Statement")]
            public List<TValidatedStructuredAttachmentFormat> Statement
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("File")]
            public List<TStructuredAttachmentFormat> File
            {
                get;
                set;
            }
        }

        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [DesignerCategory("code")]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public partial class TValidatedStructuredAttachmentFormat
        {
            /// <remarks/>
            [XmlElement("IsUnstructuredFormat")]
            public bool IsUnstructuredFormat
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("IsZippedPacket")]
            public bool IsZippedPacket
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("fileName")]
            public string FileName
            {
                get;
                set;
            }
            /// <remarks/>
            [XmlIgnore]
            public bool FileNameSpecified
            {
                get => !string.IsNullOrWhiteSpace(FileName);
            }
        }

        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [DesignerCategory("code")]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public partial class TStructuredAttachmentFormat
        {
            /// <remarks/>
            [XmlElement("IsUnstructuredFormat")]
            public bool IsUnstructuredFormat
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("IsZippedPacket")]
            public bool IsZippedPacket
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("fileName")]
            public string FileName
            {
                get;
                set;
            }
            /// <remarks/>
            [XmlIgnore]
            public bool FileNameSpecified
            {
                get => !string.IsNullOrWhiteSpace(FileName);
            }

        }

      
        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("Response", Namespace = NAMESPACE, IsNullable = false)]
        [Serializable()]
        [DesignerCategory("code")]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public class responseType : Xml
        {
            /// <remarks/>

            public responseType()
            {
                Namespaces.Add("tns", EgrnStatement_v1_1_2.NAMESPACE);
            }

            [XmlElement("requestNumber")]
            public string RequestNumber
            {
                get;
                set;
            }
            [XmlIgnore]
            public bool RequestNumberSpecified
            {
                get => !string.IsNullOrWhiteSpace(RequestNumber);
            }
            /// <remarks/>
            [XmlElement("Attachment")]
            public AttachmentResponseType Attachment
            {
                get;
                set;
            }
        }

        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [Serializable()]
        [DesignerCategory("code")]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        public class AttachmentResponseType
        {
            /// <remarks/>
            [XmlElement("AttachmentFSLink", typeof(bool))]
            [XmlElement("IsMTOMAttachmentContent", typeof(bool))]
            [XmlChoiceIdentifier("AttachmentTransferType")]
            public bool Item
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlIgnore]
            public AttachmentTransferType AttachmentTransferType
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("ResultFile")]
            public List<TValidatedStructuredAttachmentFormat> ResultFile
            {
                get;
                set;
            }

            /// <remarks/>
            [XmlElement("File")]
            public List<TStructuredAttachmentFormat> File
            {
                get;
                set;
            }
        }

        /// <remarks/>
        [XmlType(Namespace = NAMESPACE, IncludeInSchema = false)]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [Serializable()]
        public enum AttachmentTransferType
        {
            /// <remarks/>
            [XmlEnum("AttachmentFSLink")]
            AttachmentFSLink = 1,

            /// <remarks/>
            [XmlEnum("IsMTOMAttachmentContent")]
            IsMTOMAttachmentContent = 2,
        }

        /// <remarks/>
        [XmlType(Namespace = NAMESPACE)]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [Serializable()]
        public enum senderTypes
        {
            /// <remarks/>
            [XmlEnum("MFC")]
            MFC = 1,

            /// <remarks/>
            [XmlEnum("Vedomstvo")]
            Vedomstvo = 2,

            /// <remarks/>
            [XmlEnum("Other")]
            Other = 3,
        }

    }
}
