namespace Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsOnDate;

using System.Xml.Serialization;
using Allabex.SMEV.XML;
using Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCommon;
using System.ComponentModel;


public class BenefitsOnDate_v1_0_1
{
    public const string NAMESPACE = "http://kvs.pfr.com/benefits-on-date/1.0.1";

    public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/PFR/BenefitsOnDate_v1._0._1/benefits-on-date-1.0.1.xsd");

    public static readonly string XSL = AssemblyResources.GetResourceUri("Resources/XSL/Smev3/PFR/BenefitsOnDate_v1_0_1.xsl");

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://kvs.pfr.com/benefits-on-date/1.0.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://kvs.pfr.com/benefits-on-date/1.0.1", IsNullable=false)]
    public partial class BenefitsOnDateRequest : Allabex.SMEV.XML.XML.Xml, 
            BenefitsCommon_v1_0_0.IRequestOnDateGroup, 
            BenefitsCommon_v1_0_0.IBaseRequestDataGroup,
            SmevSupplementaryCommons_v1_0_1.IPhysicalPersonQualifiedName
    {
        public BenefitsOnDateRequest() {
            base.Namespaces.Add("tns", BenefitsOnDate_v1_0_1.NAMESPACE);
            base.Namespaces.Add("benefits", "http://kvs.pfr.com/benefits-common/1.0.0");
            base.Namespaces.Add("smev", "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1");
        }

        /// <summary>
        /// Фамилия
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
        public string FamilyName {
            get;
            set;
        }
        
        /// <summary>
        /// Имя
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
        public string FirstName {
            get;
            set;
        }
        
        /// <summary>
        /// Отчество
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
        public string Patronymic {
            get;
            set;
        }
        
        /// <summary>
        /// СНИЛС
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0")]
        public string Snils {
            get;
            set;
        }
        
        /// <summary>
        /// Дата рождения
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0", DataType="date")]
        public System.DateTime BirthDate {
            get;
            set;
        }
        
        /// <summary>
        /// 1 Пол
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0")]
        public SmevSupplementaryCommons_v1_0_1.GenderType Gender {
            get;
            set;
        }

        /// <summary>
        /// 20150101 Дата обращения
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0", DataType="date")]
        public System.DateTime AppDate {
            get;
            set;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://kvs.pfr.com/benefits-on-date/1.0.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://kvs.pfr.com/benefits-on-date/1.0.1", IsNullable=false)]
    public partial class BenefitsOnDateResponse
    {
        /// <summary>
        /// Фамилия
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
        public string FamilyName {
            get;
            set;
        }
        
        /// <summary>
        /// Имя
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
        public string FirstName {
            get;
            set;
        }
        
        /// <summary>
        /// Отчество
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
        public string Patronymic {
            get;
            set;
        }
        
        /// <summary>
        /// СНИЛС
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0")]
        public string Snils {
            get;
            set;
        }
        
        /// <summary>
        /// Дата рождения
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0", DataType="date")]
        public System.DateTime BirthDate {
            get;
            set;
        }
        
        /// <summary>
        /// 1 Пол
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0")]
        public SmevSupplementaryCommons_v1_0_1.GenderType Gender {
            get;
            set;
        }

        /// <summary>
        /// 20250703 Дата актуальности
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0", DataType="date")]
        public System.DateTime ActualDate {
            get;
            set;
        }

        /// <summary>
        /// false Существование данных
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://kvs.pfr.com/benefits-common/1.0.0")]
        public bool ExistData {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime AppDate {
            get;
            set;
        }
        
        /// <remarks/>
        public decimal TotalPaymentsSum {
            get;
            set;
        }

        /// <remarks/>
        public int NumberOfPayments {
            get;
            set;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArray("Payments")]
        [System.Xml.Serialization.XmlArrayItem("Payment", Namespace="http://kvs.pfr.com/benefits-common/1.0.0", IsNullable=false)]
        public System.Collections.Generic.List<BenefitsCommon_v1_0_0.PaymentType> Payments {
            get;
            set;
        }
    }
}
