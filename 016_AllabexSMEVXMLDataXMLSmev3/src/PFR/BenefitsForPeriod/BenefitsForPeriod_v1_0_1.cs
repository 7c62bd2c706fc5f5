using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.ComponentModel;
using Allabex.SMEV.XML.XML;
using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCommon.BenefitsCommon_v1_0_0;
namespace Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsForPeriod
{
    public class BenefitsForPeriod_v1_0_1
    {
        public const string NAMESPACE = "http://kvs.pfr.com/benefits-for-period/1.0.1";

        public static readonly string XSD = AssemblyResources.GetResourceUri(
            "Resources/XSD/Smev3/PFR/BenefitsForPeriod_v1._0._1/benefits-for-period-1.0.1.xsd");

        public static readonly string XSL = AssemblyResources.GetResourceUri(
            "Resources/XSL/Smev3/PFR/BenefitsForPeriod_v1_0_1.xsl");

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://kvs.pfr.com/benefits-for-period/1.0.1")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://kvs.pfr.com/benefits-for-period/1.0.1", IsNullable = false)]
        public class BenefitsForPeriodRequest : Xml, IRequestOnPeriodGroup
        {
            public BenefitsForPeriodRequest()
            {
                Namespaces.Add("tns", BenefitsForPeriod_v1_0_1.NAMESPACE);
                Namespaces.Add("benefits", "http://kvs.pfr.com/benefits-common/1.0.0");
                Namespaces.Add("smev", "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1");
            }


            [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string FamilyName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string FirstName { get; set; }
            
            [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string Patronymic { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public string Snils { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
            public System.DateTime BirthDate { get; set; }
            
            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public SmevSupplementaryCommons_v1_0_1.GenderType Gender { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
            public System.DateTime BeginPeriod { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public int NumberOfMonths { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://kvs.pfr.com/benefits-for-period/1.0.1")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://kvs.pfr.com/benefits-for-period/1.0.1", IsNullable = false)]
        public class BenefitsForPeriodResponse
        {

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string FamilyName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string FirstName { get; set; }
            
            [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]
            public string Patronymic { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public string Snils { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
            public System.DateTime BirthDate { get; set; }
            

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public SmevSupplementaryCommons_v1_0_1.GenderType Gender { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
            public System.DateTime ActualDate { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
            public bool ExistData { get; set; }

            [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
            public System.DateTime BeginPeriod { get; set; }

            public int NumberOfMonths { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("MonthlyPayments")]
            [System.Xml.Serialization.XmlArrayItemAttribute("MonthlyPayment", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", IsNullable = false)]
            public System.Collections.Generic.List<MonthlyPaymentType> MonthlyPayments { get; set; }
        }
    }
}
