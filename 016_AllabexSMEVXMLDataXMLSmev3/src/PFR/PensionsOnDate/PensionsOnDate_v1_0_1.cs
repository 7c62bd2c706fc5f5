using static Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCommon.BenefitsCommon_v1_0_0;
using Allabex.SMEV.XML.Data.XML.Smev3.PFR.BenefitsCommon;
using System.Xml.Serialization;
using System.ComponentModel;
using Allabex.SMEV.XML.XML;
using Allabex.SMEV.XML.Data.XML.Smev3.SmevSupplementaryCommons_v1_0_1;

namespace Allabex.SMEV.XML.Data.XML.Smev3.PFR.PensionsOnDate
{
/// <remarks/>
public class PensionsOnDate_v1_0_1
{
    public const string NAMESPACE = "http://kvs.pfr.com/pensions-on-date/1.0.1";
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://kvs.pfr.com/pensions-on-date/1.0.1")]    
    [System.ComponentModel.DesignerCategoryAttribute("code")]    
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://kvs.pfr.com/pensions-on-date/1.0.1", IsNullable = false)]
    public class PensionsOnDateRequest : Allabex.SMEV.XML.XML.Xml, IRequestOnDateGroup, IBaseRequestDataGroup, IPhysicalPersonQualifiedName
    {
        public PensionsOnDateRequest() : base()
        {
            this.Namespaces.Add("tns",Allabex.SMEV.XML.Data.XML.Smev3.PFR.PensionsOnDate.PensionsOnDate_v1_0_1.NAMESPACE);
            this.Namespaces.Add("benefits","http://kvs.pfr.com/benefits-common/1.0.0");
            this.Namespaces.Add("smev","urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1");
        }
                
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]        
	    public string FamilyName { get; set; }
	
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]        
	    public string FirstName { get; set; }
	
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]        
	    public string Patronymic { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
        public string Snils { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
        public System.DateTime BirthDate { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
        public GenderType Gender { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
	    public System.DateTime AppDate { get; set; }
	}
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://kvs.pfr.com/pensions-on-date/1.0.1")]    
    [System.ComponentModel.DesignerCategoryAttribute("code")]    
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://kvs.pfr.com/pensions-on-date/1.0.1", IsNullable = false)]    
    public class PensionsOnDateResponse
    {
                
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]        
	    public string FamilyName { get; set; }
	
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]        
	    public string FirstName { get; set; }
	
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1")]        
	    public string Patronymic { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
        public string Snils { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
        public System.DateTime BirthDate { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]
        public GenderType Gender { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", DataType = "date")]
	    public System.DateTime ActualDate { get; set; }
	
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://kvs.pfr.com/benefits-common/1.0.0")]		
	    public bool ExistData { get; set; }
	
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
	    public System.DateTime AppDate { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TotalPaymentsSum")]
        public decimal TotalPaymentsSum { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NumberOfPayments")]
        public int NumberOfPayments { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("Payments")]
        [System.Xml.Serialization.XmlArrayItemAttribute("Payment", Namespace = "http://kvs.pfr.com/benefits-common/1.0.0", IsNullable = false)]
        public System.Collections.Generic.List<PaymentType> Payments { get; set; }
	}
    
    public static readonly string XSD = AssemblyResources.GetResourceUri($"Resources/XSD/Smev3/PFR/PensionsOnDate_v1._0._1/pensions-on-date-1.0.1.xsd");
    
    public static readonly string XSL = AssemblyResources.GetResourceUri($"Resources/XSL/Smev3/PFR/PensionsOnDate_v1_0_1.xsl");
}
}
