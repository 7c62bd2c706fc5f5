using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons
{
    public class MvdGismuBasicTypes_v1_2_0
    {
        public const string NAMESPACE = "urn://mvd/gismu/basic-types/1.2.0";

        public interface IDocumentInfo
        {
            string Series { get; set; }
            string Number { get; set; }
            DateTime? IssueDate { get; set; }
        }

        [Serializable()]
        public abstract class DocumentInfo : IDocumentInfo
        {
            [XmlIgnore]
            public abstract string Series { get; set; }

            [XmlIgnore]
            public abstract string Number { get; set; }

            [XmlIgnore]
            public abstract DateTime? IssueDate { get; set; }

            [XmlIgnore]
            public bool SeriesSpecified => !string.IsNullOrWhiteSpace(Series);

            [XmlIgnore]
            public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

            [XmlIgnore]
            public bool IssueDateSpecified => IssueDate.HasValue;
        }

        [System.Xml.Serialization.XmlRootAttribute("russianPassport", Namespace = "urn://mvd/gismu/basic-types/1.2.0", IsNullable = false)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class RussianPassport : RussianPassportBase
        {
            [XmlElement("issueDate", DataType = "date")]
            public override DateTime? IssueDate { get => base.IssueDate; set => base.IssueDate = value; }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0")]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(RussianPassport))]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class RussianPassportBase : DocumentInfo
        {
            [XmlElement("series")]
            public override string Series { get; set; }

            [XmlElement("number")]
            public override string Number { get; set; }

            [XmlIgnore]
            public override DateTime? IssueDate { get; set; }
        }

        [System.Xml.Serialization.XmlRootAttribute("foreignPassport", Namespace = "urn://mvd/gismu/basic-types/1.2.0", IsNullable = false)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class ForeignPassport : DocumentInfo
        {
            [XmlElement("series")]
            public override string Series {  get; set; }
            
            [XmlElement("number")]
            public override string Number {  get; set; }

            [XmlElement("issueDate", DataType = "date")]
            public override System.Nullable<System.DateTime> IssueDate {  get; set; }
        }

        [System.Xml.Serialization.XmlRootAttribute("birthCertificate", Namespace = "urn://mvd/gismu/basic-types/1.2.0", IsNullable = false)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class BirthCertificate : DocumentInfo
        {
            [XmlElement("series")]
            public override string Series { get; set; }

            [XmlElement("number")]
            public override string Number { get; set; }
            
            [XmlElement("issueDate", DataType = "date")]
            public override DateTime? IssueDate { get; set; }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0")]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(PersonInfo2))]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0", IsNullable = true)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class PersonInfoBase
        {
            [XmlElement("lastName")]
            public string LastName {  get; set; }
            
            [XmlIgnore]
            public bool LastNameSpecified => !string.IsNullOrWhiteSpace(LastName);

            [XmlElement("firstName")]
            public string FirstName {  get; set; }
            
            [XmlIgnore]
            public bool FirstNameSpecified => !string.IsNullOrWhiteSpace(FirstName);

            [XmlElement("middleName")]
            public string MiddleName { get; set; }

            [XmlIgnore]
            public bool MiddleNameSpecified => !string.IsNullOrWhiteSpace(MiddleName);
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class PersonInfo2 : PersonInfoBase
        {
            [XmlElement("birthDate", DataType = "date")]
            public DateTime BirthDate {  get; set; }
            
            [XmlElement("birthPlace")]
            public string BirthPlace {  get; set; }
        }

        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0", IsNullable = false)]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/basic-types/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum Gender
        {
            [XmlEnum(Name = "M")]
            M = 1,
            [XmlEnum(Name = "F")]
            F = 0,
        }
    }
}
