namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;

/// <remarks/>
public class DUsageType_v0_1
{
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/usageType";

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/usageType")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/usageType", IsNullable = false)]
    public enum DUsageType
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001001001")]
        CODE_214001001001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001001002")]
        CODE_214001001002, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001001003")]
        CODE_214001001003, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001001004")]
        CODE_214001001004, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001001005")]
        CODE_214001001005, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001002001")]
        CODE_214001002001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001002002")]
        CODE_214001002002, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001002003")]
        CODE_214001002003, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001002004")]
        CODE_214001002004, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001003000")]
        CODE_214001003000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001004000")]
        CODE_214001004000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001005000")]
        CODE_214001005000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001006000")]
        CODE_214001006000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001007000")]
        CODE_214001007000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001008000")]
        CODE_214001008000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214001009000")]
        CODE_214001009000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214002001001")]
        CODE_214002001001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214002002000")]
        CODE_214002002000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214002003000")]
        CODE_214002003000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214002004000")]
        CODE_214002004000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214002005000")]
        CODE_214002005000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214002006000")]
        CODE_214002006000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214002007001")]
        CODE_214002007001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003001000")]
        CODE_214003001000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003002000")]
        CODE_214003002000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003003000")]
        CODE_214003003000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003004001")]
        CODE_214003004001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003004002")]
        CODE_214003004002, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003005001")]
        CODE_214003005001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003005002")]
        CODE_214003005002, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003006000")]
        CODE_214003006000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003007000")]
        CODE_214003007000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003008000")]
        CODE_214003008000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003009001")]
        CODE_214003009001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003010001")]
        CODE_214003010001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214003010002")]
        CODE_214003010002, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004001000")]
        CODE_214004001000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004002000")]
        CODE_214004002000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004003000")]
        CODE_214004003000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004004000")]
        CODE_214004004000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004005000")]
        CODE_214004005000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004006000")]
        CODE_214004006000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004007000")]
        CODE_214004007000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004008000")]
        CODE_214004008000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004009001")]
        CODE_214004009001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214004010000")]
        CODE_214004010000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214005001000")]
        CODE_214005001000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214005002001")]
        CODE_214005002001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214005003000")]
        CODE_214005003000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214005004000")]
        CODE_214005004000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214005005000")]
        CODE_214005005000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006001000")]
        CODE_214006001000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006002001")]
        CODE_214006002001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006003001")]
        CODE_214006003001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006004000")]
        CODE_214006004000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006005000")]
        CODE_214006005000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006006000")]
        CODE_214006006000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006007001")]
        CODE_214006007001, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006008000")]
        CODE_214006008000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006009000")]
        CODE_214006009000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214006011000")]
        CODE_214006011000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214007000000")]
        CODE_214007000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214008001000")]
        CODE_214008001000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214008002000")]
        CODE_214008002000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214008003000")]
        CODE_214008003000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214008004000")]
        CODE_214008004000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214008005000")]
        CODE_214008005000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214009000000")]
        CODE_214009000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214010000000")]
        CODE_214010000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214011000000")]
        CODE_214011000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214012000000")]
        CODE_214012000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214013000000")]
        CODE_214013000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214014000000")]
        CODE_214014000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214015000000")]
        CODE_214015000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214016001000")]
        CODE_214016001000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214017000000")]
        CODE_214017000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214018001000")]
        CODE_214018001000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214018002000")]
        CODE_214018002000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214018003000")]
        CODE_214018003000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214018004000")]
        CODE_214018004000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214019000000")]
        CODE_214019000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214020000000")]
        CODE_214020000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214021000000")]
        CODE_214021000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214022000000")]
        CODE_214022000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214023000000")]
        CODE_214023000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214024000000")]
        CODE_214024000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214025000000")]
        CODE_214025000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214026000000")]
        CODE_214026000000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214027001000")]
        CODE_214027001000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214027002000")]
        CODE_214027002000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214027003000")]
        CODE_214027003000, 

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("214099000000")]
        CODE_214099000000,
    }
}
