using System;
using System.Xml.Serialization;

using Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons
{
    public partial class MvdGismuRegistrationCommons_v1_2_0
    {
        public const string NAMESPACE = "urn://mvd/gismu/registration-commons/1.2.0";

        public const string REG_ADR_TYPE_LIVING = "2417603178217346987";
        public const string REG_ADR_TYPE_STAYING = "2417602575411976106";

        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0", IsNullable = true)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(RegistrationValidityRequest))]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class RegistrationRequest : Xml
        {
            public RegistrationRequest()
            {
                Namespaces.Add("rc", MvdGismuRegistrationCommons_v1_2_0.NAMESPACE);
            }

            [XmlElement("personInfo")]
            public PersonInfo PersonInfo {  get; set; }

            [XmlElement("document")]
            public DocumentInfo Document {  get; set; }

            [XmlElement("regAddressType")]
            public string RegAddressType { get; set; }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class PersonInfo : MvdGismuBasicTypes_v1_2_0.PersonInfoBase
        {
            [XmlElement("birthDate", DataType = "date")]
            public DateTime? BirthDate {  get; set; }
            
            [XmlIgnore]
            public bool BirthDateSpecified => BirthDate.HasValue;
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class DocumentInfo
        {
            [XmlElement("birthCertificate", typeof(MvdGismuBasicTypes_v1_2_0.BirthCertificate))]
            [XmlElement("foreignPassport", typeof(MvdGismuBasicTypes_v1_2_0.ForeignPassport))]
            [XmlElement("russianPassport", typeof(MvdGismuBasicTypes_v1_2_0.RussianPassport))]
            public object Item {  get; set; }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class RegistrationValidityRequest : RegistrationRequest
        {
            [XmlElement("addressGuid")]
            public string AddressGuid {  get; set; }

            [XmlElement("unstructuredAddress")]
            public string UnstructuredAddress {  get; set; }
        }

        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0", IsNullable = true)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class RegistrationValidityResponse
        {
            [XmlElement("invalidRegistration", typeof(InvalidRegistration))]
            [XmlElement("notFoundRegistration", typeof(NotFoundRegistration))]
            [XmlElement("validRegistration", typeof(ValidRegistration))]
            public object Item {  get; set; }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class InvalidRegistration
        {
            [XmlElement("unstructuredAddress")]
            public string UnstructuredAddress {  get; set; }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class NotFoundRegistration : INotFoundRegistration { }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class ValidRegistration { }


        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(RegistrationInfo))]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class Address
        {
            [XmlElement("regionOktmo")]
            public string RegionOktmo {  get; set; }

            [XmlElement("district")]
            public string District {  get; set; }

            [XmlElement("settlement")]
            public string Settlement {  get; set; }

            [XmlElement("street")]
            public string Street {  get; set; }

            [XmlElement("house")]
            public string House {  get; set; }

            [XmlElement("building")]
            public string Building {  get; set; }

            [XmlElement("flat")]
            public string Flat { get; set; }
        }

        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0", IsNullable = true)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class RegistrationInfo : Address
        {
            [XmlElement("region")]
            public string Region {  get; set; }

            [XmlElement("registrationDateFrom", DataType = "date")]
            public System.DateTime RegistrationDateFrom {  get; set; }

            [XmlElement("unstructuredAddress")]
            public string UnstructuredAddress {  get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        public abstract class RegAddressItem : IRegAddressItem
        {
            private const string DATE_FORMAT = "yyyy-MM-dd";

            [XmlIgnore]
            public abstract string FromDtValue { get; set; }

            [XmlIgnore]
            public bool FromDtValueSpecified => FromDt.HasValue;

            [XmlIgnore]
            public DateTime? FromDt { get => DateParse(FromDtValue); set => FromDtValue = DateFormat(value); }

            [XmlIgnore]
            public abstract string ToDtValue { get; set; }

            [XmlIgnore]
            public bool ToDtValueSpecified => ToDt.HasValue;

            [XmlIgnore]
            public DateTime? ToDt { get => DateParse(ToDtValue); set => ToDtValue = DateFormat(value); }

            [XmlIgnore]
            public abstract string AdressGUID { get; set; }

            [XmlIgnore]
            public abstract string FullAddress { get; set; }

            private static DateTime? DateParse(string dateString)
            {
                return DateTime.TryParseExact(dateString, DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime dtValue) ? dtValue : null;
            }

            private static string DateFormat(DateTime? value)
            {
                return value != null ? value.Value.ToString(DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture) : null;
            }
        }

        public interface IRegAddressItem
        {
            DateTime? FromDt { get; set; }

            DateTime? ToDt { get; set; }

            string AdressGUID { get; set; }

            string FullAddress { get; set; }
        }

        [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0", IsNullable = false)]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://mvd/gismu/registration-commons/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum AddressType
        {
            LIVING,
            STAYING,
        }
    }
}
