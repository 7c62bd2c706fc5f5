namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.EGRIP.Vipip.v4_0_6
{
    using System.Xml.Serialization;


    public class VipIPTypes_v4_0_6
    {
        public const string NAMESPACE = @"urn://x-artefacts-fns/vipip-types/4.0.6";
        public VipIPTypes_v4_0_6() { }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class АдрРФИПОткрТип
        {

            [System.Xml.Serialization.XmlElementAttribute("Регион")]
            public РегионТип Регион { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Район")]
            public РайонТип Район { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Город")]
            public ГородТип Город { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("НаселПункт")]
            public НаселПунктТип НаселПункт { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("КодРегион")]
            public string КодРегион { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class РегионТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("ТипРегион")]
            public string ТипРегион { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НаимРегион")]
            public string НаимРегион { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class НаселПунктТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("ТипНаселПункт")]
            public string ТипНаселПункт { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НаимНаселПункт")]
            public string НаимНаселПункт { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class ГородТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("ТипГород")]
            public string ТипГород { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НаимГород")]
            public string НаимГород { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class РайонТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("ТипРайон")]
            public string ТипРайон { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НаимРайон")]
            public string НаимРайон { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class ВидЗапТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("КодСПВЗ")]
            public string КодСПВЗ { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НаимВидЗап")]
            public string НаимВидЗап { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class ГРНИПДатаТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("ГРНИП")]
            public string ГРНИП { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ДатаЗаписи", DataType = "date")]
            public System.DateTime ДатаЗаписи { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class ИдГРНИПДатаТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("ИдЗап", DataType = "integer")]
            public string ИдЗап { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ГРНИП")]
            public string ГРНИП { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ДатаЗап", DataType = "date")]
            public System.DateTime ДатаЗап { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class РешСудТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("НаимСуда")]
            public string НаимСуда { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Номер")]
            public string Номер { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Дата", DataType = "date")]
            public System.DateTime Дата { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class СвНОТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("КодНО")]
            public string КодНО { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НаимНО")]
            public string НаимНО { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class СвОКВЭДТип
        {

            [System.Xml.Serialization.XmlElementAttribute("ГРНИПДата")]
            public ГРНИПДатаТип ГРНИПДата { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ГРНИПДатаИспр")]
            public ГРНИПДатаТип ГРНИПДатаИспр { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("КодОКВЭД")]
            public string КодОКВЭД { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НаимОКВЭД")]
            public string НаимОКВЭД { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ПрВерсОКВЭД")]
            public ПрВерсОКВЭД ПрВерсОКВЭД { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class СвРегОргТип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("КодНО")]
            public string КодНО { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("НаимНО")]
            public string НаимНО { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class ФИО1Тип
        {

            [System.Xml.Serialization.XmlAttributeAttribute("Фамилия")]
            public string Фамилия { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Имя")]
            public string Имя { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Отчество")]
            public string Отчество { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class AttachmentRefType
        {

            [System.Xml.Serialization.XmlAttributeAttribute("attachmentId")]
            public string AttachmentId { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6", IsNullable = true)]
        public class _AttachmentsBlockType
        {

            [System.Xml.Serialization.XmlElementAttribute("AttachmentDescription")]
            public _AttachmentDescriptionType AttachmentDescription { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class _AttachmentDescriptionType
        {

            [System.Xml.Serialization.XmlElementAttribute("AttachmentFSLink", typeof(string))]
            [System.Xml.Serialization.XmlElementAttribute("IsMTOMAttachmentContent", typeof(bool))]
            public object Item { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AttachmentFormat1", typeof(_StructuredAttachmentFormatType1))]
            [System.Xml.Serialization.XmlElementAttribute("AttachmentFormat2", typeof(_StructuredAttachmentFormatType2))]
            [System.Xml.Serialization.XmlElementAttribute("AttachmentFormat3", typeof(_StructuredAttachmentFormatType3))]
            public object Item1 { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AttachmentSignatureFSLink")]
            public string AttachmentSignatureFSLink { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class _StructuredAttachmentFormatType1
        {

            [System.Xml.Serialization.XmlElementAttribute("IsUnstructuredFormat")]
            public bool IsUnstructuredFormat { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("IsZippedPacket")]
            public bool IsZippedPacket { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("DptCodeSender")]
            public string DptCodeSender { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Year", DataType = "gYear")]
            public string Year { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AccountCode")]
            public string AccountCode { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class _StructuredAttachmentFormatType2
        {

            [System.Xml.Serialization.XmlElementAttribute("IsUnstructuredFormat")]
            public bool IsUnstructuredFormat { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("IsZippedPacket")]
            public bool IsZippedPacket { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("RaschopsDocument")]
            public RaschopsDocumentType RaschopsDocument { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("SveduplDocument")]
            public SveduplDocumentType SveduplDocument { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class RaschopsDocumentType
        {

            [System.Xml.Serialization.XmlElementAttribute("DptCodeSender")]
            public string DptCodeSender { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Year", DataType = "gYear")]
            public string Year { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AccountCode")]
            public string AccountCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CorrectionNumber", DataType = "integer")]
            public string CorrectionNumber { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class SveduplDocumentType
        {

            [System.Xml.Serialization.XmlElementAttribute("DptCodeSender")]
            public string DptCodeSender { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Year", DataType = "gYear")]
            public string Year { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AccountCode")]
            public string AccountCode { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public class _StructuredAttachmentFormatType3
        {

            [System.Xml.Serialization.XmlElementAttribute("IsUnstructuredFormat")]
            public bool IsUnstructuredFormat { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("IsZippedPacket")]
            public bool IsZippedPacket { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("DocumentType")]
            public string DocumentType { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("DptProcessID")]
            public string DptProcessID { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = @"urn://x-artefacts-fns/vipip-types/4.0.6")]
        public enum ПрВерсОКВЭД
        {

            [System.Xml.Serialization.XmlEnumAttribute("2001")]
            CODE_2001,

            [System.Xml.Serialization.XmlEnumAttribute("2014")]
            CODE_2014,
        }
    }
}
