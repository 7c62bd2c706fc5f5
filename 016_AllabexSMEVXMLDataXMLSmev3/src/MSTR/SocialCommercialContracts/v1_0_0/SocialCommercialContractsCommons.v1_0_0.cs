using Allabex.SMEV.XML.XML;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_0
{
    public class SocialCommercialContractsСommons_v1_0_0
    {
        public const string NAMESPACE = "urn://x-artefacts-mstr-regional-SocialCommercialContracts/commons/1.0.0";

        public SocialCommercialContractsСommons_v1_0_0() { }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute("RequestData", Namespace = NAMESPACE, IsNullable = false)]
        public partial class RequestDataType : Xml,  SocialCommercialContractsСommons.IRequestDataType
        {
            public RequestDataType()
            {
                this.Namespaces.Add("common", NAMESPACE);
            }

            [System.Xml.Serialization.XmlElementAttribute("RegionCode")]
            public string RegionCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ContractNumber")]
            public string ContractNumber { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ContractDate", DataType = "date")]
            public System.DateTime ContractDate { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("PremisesDecision")]
            public PremisesDecisionType PremisesDecision { get; set; }
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public partial class PremisesDecisionType : SocialCommercialContractsСommons.IPremisesDecisionType
        {
            [System.Xml.Serialization.XmlElementAttribute("DecisionNumber")]
            public string DecisionNumber { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("DecisionDate", DataType = "date")]
            public System.DateTime DecisionDate { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute("ResponseData", Namespace = NAMESPACE, IsNullable = false)]
        public partial class ResponseDataType : SocialCommercialContractsСommons.ResponseDataTypeBase
        {
            public ResponseDataType()
            {
                this.Namespaces.Add("common", NAMESPACE);
            }

            [System.Xml.Serialization.XmlElementAttribute("ContractNumber")]
            public override string ContractNumber { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ContractDate", DataType = "date")]
            public override DateTime ContractDate { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("MunicipalityName")]
            public override string MunicipalityName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AuthorityName")]
            public override string AuthorityName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("PremisesOwner")]
            public override string PremisesOwner { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("LessorDocument")]
            public new LessorDocumentType LessorDocument 
            {
                get => (LessorDocumentType)base.LessorDocument;
                set => base.LessorDocument = value;
            }

            [System.Xml.Serialization.XmlElementAttribute("Employer")]
            public new FIOType Employer
            {
                get => (FIOType)base.Employer;
                set => base.Employer = value;
            }

            [System.Xml.Serialization.XmlElementAttribute("PremisesDecision")]
            public new PremisesDecisionType PremisesDecision
            {
                get => (PremisesDecisionType)base.PremisesDecision;
                set => base.PremisesDecision = value;
            }

            [System.Xml.Serialization.XmlArrayItemAttribute("FamilyMember", IsNullable = false)]
            public override List<string> EmployerFamily { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("HousingType")]
            public override string HousingType { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("HousingAddress")]
            public override string HousingAddress { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("HousingArea")]
            public override string HousingArea { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("RoomCount", DataType = "integer")]
            public override string RoomCount { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Attachments")]
            public new AttachmentType Attachments
            {
                get => (AttachmentType)base.Attachments;
                set => base.Attachments = value;
            }
        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public partial class LessorDocumentType : SocialCommercialContractsСommons.ILessorDocumentType
        {
            [System.Xml.Serialization.XmlElementAttribute("DocumentName")]
            public string DocumentName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Number")]
            public string Number { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Date", DataType = "date")]
            public System.DateTime Date { get; set; }
        }

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public partial class FIOType : SocialCommercialContractsСommons.IFIOType
        {
            [System.Xml.Serialization.XmlElementAttribute("Surname")]
            public string Surname { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Name")]
            public string Name { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("MiddleName")]
            public string MiddleName { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        public partial class AttachmentType : SocialCommercialContractsСommons.IAttachmentType
        {
            [System.Xml.Serialization.XmlElementAttribute("IsUnstructuredFormat")]
            public bool IsUnstructuredFormat { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("IsZipPacked")]
            public bool IsZipPacked { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CodeDocument")]
            public string CodeDocument { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ZipName")]
            public string ZipName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("FileName")]
            public string FileName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("FileMimeType")]
            public string FileMimeType { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = true)]
        public partial class EmployerFamilyType
        {
            [System.Xml.Serialization.XmlElementAttribute("FamilyMember")]
            public List<string> FamilyMember { get; set; }
        }
    }
}
