using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.ComponentModel;
using Allabex.SMEV.XML.XML;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCommon.BenefitsCommon_v1_0_0;
namespace Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCareForPeriod
{
    public class BenefitsCareForPeriod_v1_0_1
    {
        public const string NAMESPACE = "http://kvs.pfr.com/benefits-care-for-period/1.0.1";

        public static readonly string XSD = AssemblyResources.GetResourceUri(
            "Resources/XSD/Smev3/PFR/BenefitsCareForPeriod_v1._0._1/benefits-care-for-period-1.0.1.xsd");

        public static readonly string XSL = AssemblyResources.GetResourceUri(
            "Resources/XSL/Smev3/PFR/BenefitsCareForPeriod_v1_0_1.xsl");

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://kvs.pfr.com/benefits-care-for-period/1.0.1")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://kvs.pfr.com/benefits-care-for-period/1.0.1", IsNullable = false)]
        public class BenefitsCareForPeriodRequest : Xml, IRequestOnPeriodGroup
        {
            public BenefitsCareForPeriodRequest()
            {
                Namespaces.Add("tns", BenefitsCareForPeriod_v1_0_1.NAMESPACE);
                Namespaces.Add("smev", "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1");
                Namespaces.Add("benefits", "http://kvs.pfr.com/benefits-common/1.0.0");
            }
            

            [System.Xml.Serialization.XmlElementAttribute("FamilyName", Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string FamilyName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("FirstName", Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string FirstName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Patronymic", Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string Patronymic { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute("Snils", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public string Snils { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute("BirthDate", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
            public System.DateTime BirthDate { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute("Gender", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public SmevSupplementaryCommons_v1_0_1.GenderType Gender { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("BeginPeriod", DataType = "date", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public System.DateTime BeginPeriod { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("NumberOfMonths", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public int NumberOfMonths { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://kvs.pfr.com/benefits-care-for-period/1.0.1")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://kvs.pfr.com/benefits-care-for-period/1.0.1", IsNullable = false)]
        public class BenefitsCareForPeriodResponse
        {

            [System.Xml.Serialization.XmlElementAttribute("FamilyName", Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string FamilyName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("FirstName", Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string FirstName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Patronymic", Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string Patronymic { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute("Snils", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public string Snils { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute("BirthDate", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
            public System.DateTime BirthDate { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute("Gender", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public SmevSupplementaryCommons_v1_0_1.GenderType Gender { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ActualDate", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
            public System.DateTime ActualDate { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ExistData", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public bool ExistData { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute("BeginPeriod", DataType = "date")]
            public System.DateTime BeginPeriod { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("NumberOfMonths")]
            public int NumberOfMonths { get; set; }
            

            [System.Xml.Serialization.XmlArrayAttribute("MonthlyPayments")]
            [System.Xml.Serialization.XmlArrayItemAttribute("MonthlyPayment", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", IsNullable = false)]
            public System.Collections.Generic.List<MonthlyPaymentType> MonthlyPayments { get; set; }
        }
    }
}
