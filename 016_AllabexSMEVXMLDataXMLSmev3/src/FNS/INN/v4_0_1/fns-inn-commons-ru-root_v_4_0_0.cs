using Allabex.SMEV.XML;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.INN.v4_0_1
{
    public class FNSInnCommons_v4_0_0
    {
        public const string NAMESPACE = "urn://x-artefacts-fns-inn/commons/4.0.0";

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-inn/commons/4.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-fns-inn/commons/4.0.0", IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PhysicalPersonDataType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PhysicalPersonName")]
        public PhysicalPersonNameType PhysicalPersonName { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IdentityDocument")]
        public IdentityDocumentType IdentityDocument { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
        public System.DateTime BirthDate { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BirthPlace { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-inn/commons/4.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PhysicalPersonNameType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FamilyName { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FirstName { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Patronymic { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-inn/commons/4.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IdentityDocumentType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DocumentCode { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SeriesNumber { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
        public System.DateTime IssuerDate { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Issuer { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IssuerCode { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-inn/commons/4.0.0")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "urn://x-artefacts-fns-inn/commons/4.0.0", IsNullable = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class СведФЛТип {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ФИО")]
        public ФИОТип ФИО { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("УдЛичнФЛ")]
        public УдЛичнФЛТип УдЛичнФЛ { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime ДатаРожд { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string МестоРожд { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-inn/commons/4.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ФИОТип {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Фамилия { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Имя { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Отчество { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn://x-artefacts-fns-inn/commons/4.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class УдЛичнФЛТип {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодВидДок { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СерНомДок { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
        public System.DateTime ДатаДок { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ВыдДок { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодВыдДок { get; set; }
    }
    }
}

namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS.INN.v4_0_1
{
    public class FNSInnGroup_v4_0_1 { public const string NAMESPACE = "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1";
        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/FNS/FNSInnGroup/v4_0_1/fns-inn-group-ru-root.xsd");
        public static readonly string XSL = AssemblyResources.GetResourceUri("Resources/XSL/Smev3/FNS/FNSInn/v4_0_1/FNSInnGroup_v4_0_1.xsl");

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1")]
    [System.Xml.Serialization.XmlRootAttribute("FNSINNGroupRequest", Namespace="urn://x-artefacts-fns-inn-group/root/270-24/4.0.1", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FNSINNGroupRequest: Allabex.SMEV.XML.XML.Xml
    {
        public FNSINNGroupRequest() {
            base.Namespaces.Add("tns", FNSInnGroup_v4_0_1.NAMESPACE);
            base.Namespaces.Add("fns", FNSInnCommons_v4_0_0.NAMESPACE);
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СведЮЛ")]
        public СведЮЛ СведЮЛ {
            get;
            set;
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СведФЛГруп")]
        public System.Collections.Generic.List<СведФЛГруп> СведФЛГруп {
            get;
            set;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class СведЮЛ {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НаимОрг {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ИННЮЛ {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("ОГРН")]
        public string OGRNCompany {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class СведФЛГруп {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СведФЛ")]
        public FNSInnCommons_v4_0_0.СведФЛТип СведФЛ {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ИдЗапрос {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1")]
    [System.Xml.Serialization.XmlRootAttribute("FNSINNGroupResponse", Namespace = "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FNSINNGroupResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СведОтвет")]
        public System.Collections.Generic.List<СведОтвет> СведОтвет {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1067.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://x-artefacts-fns-inn-group/root/270-24/4.0.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class СведОтвет {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ИдЗапрос {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ИННФЛ {
            get;
            set;
        }
    }
    }
}
