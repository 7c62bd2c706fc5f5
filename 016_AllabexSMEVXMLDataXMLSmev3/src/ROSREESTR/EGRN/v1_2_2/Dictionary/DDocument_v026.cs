namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary;

using System.Xml.Serialization;

public class DDocument_v026 {
    
    public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/document";
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/document")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/document", IsNullable=false)]
    public enum DDocument {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001001000")]
        CODE_008001001000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001002000")]
        CODE_008001002000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001003000")]
        CODE_008001003000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001004000")]
        CODE_008001004000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001005000")]
        CODE_008001005000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001006000")]
        CODE_008001006000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001007000")]
        CODE_008001007000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001008000")]
        CODE_008001008000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001009000")]
        CODE_008001009000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001010000")]
        CODE_008001010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001011000")]
        CODE_008001011000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001012000")]
        CODE_008001012000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001013000")]
        CODE_008001013000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001014000")]
        CODE_008001014000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001015000")]
        CODE_008001015000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001016000")]
        CODE_008001016000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001017000")]
        CODE_008001017000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001018000")]
        CODE_008001018000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001019000")]
        CODE_008001019000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001020000")]
        CODE_008001020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001021000")]
        CODE_008001021000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008001099000")]
        CODE_008001099000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008002001000")]
        CODE_008002001000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008002002000")]
        CODE_008002002000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008002004000")]
        CODE_008002004000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008002005000")]
        CODE_008002005000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008002006000")]
        CODE_008002006000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008002007000")]
        CODE_008002007000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008002008000")]
        CODE_008002008000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("008002099000")]
        CODE_008002099000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("555001000000")]
        CODE_555001000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("555002000000")]
        CODE_555002000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("555003000000")]
        CODE_555003000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("555004000000")]
        CODE_555004000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("555005000000")]
        CODE_555005000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101010000")]
        CODE_558101010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101020000")]
        CODE_558101020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101030000")]
        CODE_558101030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101040000")]
        CODE_558101040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101050000")]
        CODE_558101050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101060000")]
        CODE_558101060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101070000")]
        CODE_558101070000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101080000")]
        CODE_558101080000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101090000")]
        CODE_558101090000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101090100")]
        CODE_558101090100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101090200")]
        CODE_558101090200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101100000")]
        CODE_558101100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101110000")]
        CODE_558101110000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101120000")]
        CODE_558101120000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101130000")]
        CODE_558101130000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101140000")]
        CODE_558101140000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101150000")]
        CODE_558101150000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101160000")]
        CODE_558101160000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101170000")]
        CODE_558101170000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558101180000")]
        CODE_558101180000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102010000")]
        CODE_558102010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102020000")]
        CODE_558102020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102030000")]
        CODE_558102030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102040000")]
        CODE_558102040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102050000")]
        CODE_558102050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102060000")]
        CODE_558102060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102070000")]
        CODE_558102070000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102080000")]
        CODE_558102080000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102090000")]
        CODE_558102090000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102100000")]
        CODE_558102100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102110000")]
        CODE_558102110000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102120000")]
        CODE_558102120000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102130000")]
        CODE_558102130000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102140000")]
        CODE_558102140000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102150000")]
        CODE_558102150000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102160000")]
        CODE_558102160000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102170000")]
        CODE_558102170000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102180000")]
        CODE_558102180000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102190000")]
        CODE_558102190000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102200000")]
        CODE_558102200000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102210000")]
        CODE_558102210000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558102220000")]
        CODE_558102220000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103010000")]
        CODE_558103010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103020000")]
        CODE_558103020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103030000")]
        CODE_558103030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103040000")]
        CODE_558103040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103050000")]
        CODE_558103050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103060000")]
        CODE_558103060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103070000")]
        CODE_558103070000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103080000")]
        CODE_558103080000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558103090000")]
        CODE_558103090000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558104000000")]
        CODE_558104000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558199000000")]
        CODE_558199000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558201000000")]
        CODE_558201000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558202000000")]
        CODE_558202000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558203000000")]
        CODE_558203000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558204000000")]
        CODE_558204000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558205010000")]
        CODE_558205010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558205020000")]
        CODE_558205020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558205030000")]
        CODE_558205030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558205040000")]
        CODE_558205040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558205050000")]
        CODE_558205050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558205060000")]
        CODE_558205060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558206000000")]
        CODE_558206000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558207000000")]
        CODE_558207000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558208000000")]
        CODE_558208000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558209000000")]
        CODE_558209000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210000000")]
        CODE_558210000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210100000")]
        CODE_558210100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210200000")]
        CODE_558210200000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210300000")]
        CODE_558210300000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210400000")]
        CODE_558210400000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210500000")]
        CODE_558210500000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210600000")]
        CODE_558210600000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210700000")]
        CODE_558210700000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210800000")]
        CODE_558210800000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558210900000")]
        CODE_558210900000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558211010000")]
        CODE_558211010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558211020000")]
        CODE_558211020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558211030000")]
        CODE_558211030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558211040000")]
        CODE_558211040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558211100000")]
        CODE_558211100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558211200000")]
        CODE_558211200000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558211300000")]
        CODE_558211300000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558211400000")]
        CODE_558211400000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558212000000")]
        CODE_558212000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558213010000")]
        CODE_558213010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558213020000")]
        CODE_558213020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558213030000")]
        CODE_558213030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558214010000")]
        CODE_558214010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558214020000")]
        CODE_558214020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558214030000")]
        CODE_558214030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558214040000")]
        CODE_558214040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558216000000")]
        CODE_558216000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558217000000")]
        CODE_558217000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558218000000")]
        CODE_558218000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558219000000")]
        CODE_558219000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558220010000")]
        CODE_558220010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558220020000")]
        CODE_558220020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558220030000")]
        CODE_558220030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221010000")]
        CODE_558221010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221020000")]
        CODE_558221020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221030000")]
        CODE_558221030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221040000")]
        CODE_558221040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221050000")]
        CODE_558221050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221060000")]
        CODE_558221060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221070000")]
        CODE_558221070000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221080000")]
        CODE_558221080000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221090100")]
        CODE_558221090100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221090200")]
        CODE_558221090200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221090300")]
        CODE_558221090300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221090400")]
        CODE_558221090400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221090500")]
        CODE_558221090500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221090600")]
        CODE_558221090600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221090700")]
        CODE_558221090700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221090800")]
        CODE_558221090800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558221990000")]
        CODE_558221990000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558222000000")]
        CODE_558222000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558223000000")]
        CODE_558223000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558224000000")]
        CODE_558224000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558225000000")]
        CODE_558225000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558226000000")]
        CODE_558226000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558227000000")]
        CODE_558227000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558228000000")]
        CODE_558228000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558229000000")]
        CODE_558229000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558230000000")]
        CODE_558230000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558231000000")]
        CODE_558231000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558232000000")]
        CODE_558232000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558233000000")]
        CODE_558233000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558234000000")]
        CODE_558234000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558235000000")]
        CODE_558235000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558236000000")]
        CODE_558236000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558237000000")]
        CODE_558237000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558238000000")]
        CODE_558238000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558239000000")]
        CODE_558239000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558240000000")]
        CODE_558240000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558241000000")]
        CODE_558241000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558242000000")]
        CODE_558242000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558243000000")]
        CODE_558243000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558244000000")]
        CODE_558244000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558245000000")]
        CODE_558245000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558246000000")]
        CODE_558246000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558247000000")]
        CODE_558247000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558248000000")]
        CODE_558248000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558249000000")]
        CODE_558249000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558250000000")]
        CODE_558250000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558251000000")]
        CODE_558251000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558252000000")]
        CODE_558252000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558253000000")]
        CODE_558253000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254010000")]
        CODE_558254010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254020000")]
        CODE_558254020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254030000")]
        CODE_558254030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254040100")]
        CODE_558254040100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254040200")]
        CODE_558254040200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254040300")]
        CODE_558254040300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254050000")]
        CODE_558254050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254060000")]
        CODE_558254060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254070000")]
        CODE_558254070000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254080000")]
        CODE_558254080000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254090000")]
        CODE_558254090000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254100000")]
        CODE_558254100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254110000")]
        CODE_558254110000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254120000")]
        CODE_558254120000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254130000")]
        CODE_558254130000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254140000")]
        CODE_558254140000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254150000")]
        CODE_558254150000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254160000")]
        CODE_558254160000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558254990000")]
        CODE_558254990000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558255000000")]
        CODE_558255000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558256000000")]
        CODE_558256000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558257010000")]
        CODE_558257010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558257020000")]
        CODE_558257020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558257030000")]
        CODE_558257030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558258000000")]
        CODE_558258000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558259000000")]
        CODE_558259000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558260000000")]
        CODE_558260000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558261000000")]
        CODE_558261000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558262000000")]
        CODE_558262000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558263000000")]
        CODE_558263000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558264000000")]
        CODE_558264000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558265000000")]
        CODE_558265000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558266000000")]
        CODE_558266000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558267000000")]
        CODE_558267000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558268000000")]
        CODE_558268000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558269000000")]
        CODE_558269000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558270000000")]
        CODE_558270000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558271000000")]
        CODE_558271000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558272000000")]
        CODE_558272000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558273000000")]
        CODE_558273000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558274000000")]
        CODE_558274000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558275000000")]
        CODE_558275000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558276000000")]
        CODE_558276000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558277000000")]
        CODE_558277000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558278000000")]
        CODE_558278000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558279000000")]
        CODE_558279000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558280000000")]
        CODE_558280000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558281000000")]
        CODE_558281000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558282000000")]
        CODE_558282000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558283000000")]
        CODE_558283000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558284000000")]
        CODE_558284000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558285000000")]
        CODE_558285000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558286000000")]
        CODE_558286000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000101")]
        CODE_558287000101,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000102")]
        CODE_558287000102,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000103")]
        CODE_558287000103,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000104")]
        CODE_558287000104,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000105")]
        CODE_558287000105,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000106")]
        CODE_558287000106,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000107")]
        CODE_558287000107,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000108")]
        CODE_558287000108,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000109")]
        CODE_558287000109,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000110")]
        CODE_558287000110,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000111")]
        CODE_558287000111,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000112")]
        CODE_558287000112,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000113")]
        CODE_558287000113,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000114")]
        CODE_558287000114,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000115")]
        CODE_558287000115,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000116")]
        CODE_558287000116,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000117")]
        CODE_558287000117,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000118")]
        CODE_558287000118,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000119")]
        CODE_558287000119,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000120")]
        CODE_558287000120,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000121")]
        CODE_558287000121,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000122")]
        CODE_558287000122,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000123")]
        CODE_558287000123,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000124")]
        CODE_558287000124,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000125")]
        CODE_558287000125,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000126")]
        CODE_558287000126,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000127")]
        CODE_558287000127,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558287000128")]
        CODE_558287000128,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558290000000")]
        CODE_558290000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558291000000")]
        CODE_558291000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558292000000")]
        CODE_558292000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558293000000")]
        CODE_558293000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558294000000")]
        CODE_558294000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558295000000")]
        CODE_558295000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558296000000")]
        CODE_558296000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558297000000")]
        CODE_558297000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558298000000")]
        CODE_558298000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558299000000")]
        CODE_558299000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301010000")]
        CODE_558301010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301020000")]
        CODE_558301020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301030000")]
        CODE_558301030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301040000")]
        CODE_558301040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301050000")]
        CODE_558301050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301060000")]
        CODE_558301060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301070000")]
        CODE_558301070000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301080000")]
        CODE_558301080000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301090000")]
        CODE_558301090000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301100000")]
        CODE_558301100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301110000")]
        CODE_558301110000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301120000")]
        CODE_558301120000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301130000")]
        CODE_558301130000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301140000")]
        CODE_558301140000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301150000")]
        CODE_558301150000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301160000")]
        CODE_558301160000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301170000")]
        CODE_558301170000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558301990000")]
        CODE_558301990000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010101")]
        CODE_558401010101,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010102")]
        CODE_558401010102,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010103")]
        CODE_558401010103,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010104")]
        CODE_558401010104,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010105")]
        CODE_558401010105,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010106")]
        CODE_558401010106,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010201")]
        CODE_558401010201,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010202")]
        CODE_558401010202,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010203")]
        CODE_558401010203,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010204")]
        CODE_558401010204,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010205")]
        CODE_558401010205,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010206")]
        CODE_558401010206,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010207")]
        CODE_558401010207,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010208")]
        CODE_558401010208,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010209")]
        CODE_558401010209,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010210")]
        CODE_558401010210,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010211")]
        CODE_558401010211,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010212")]
        CODE_558401010212,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010213")]
        CODE_558401010213,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010214")]
        CODE_558401010214,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010215")]
        CODE_558401010215,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010216")]
        CODE_558401010216,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010217")]
        CODE_558401010217,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010218")]
        CODE_558401010218,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010219")]
        CODE_558401010219,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010220")]
        CODE_558401010220,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010221")]
        CODE_558401010221,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401010299")]
        CODE_558401010299,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020100")]
        CODE_558401020100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020200")]
        CODE_558401020200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020300")]
        CODE_558401020300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020400")]
        CODE_558401020400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020500")]
        CODE_558401020500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020600")]
        CODE_558401020600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020700")]
        CODE_558401020700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020800")]
        CODE_558401020800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401020900")]
        CODE_558401020900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401021000")]
        CODE_558401021000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401021100")]
        CODE_558401021100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401021200")]
        CODE_558401021200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401021300")]
        CODE_558401021300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401021400")]
        CODE_558401021400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401021500")]
        CODE_558401021500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401021600")]
        CODE_558401021600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401029900")]
        CODE_558401029900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401030100")]
        CODE_558401030100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401030200")]
        CODE_558401030200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401030300")]
        CODE_558401030300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401040100")]
        CODE_558401040100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401040200")]
        CODE_558401040200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401040300")]
        CODE_558401040300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401049900")]
        CODE_558401049900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401050100")]
        CODE_558401050100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401050200")]
        CODE_558401050200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401050300")]
        CODE_558401050300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401050400")]
        CODE_558401050400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401059900")]
        CODE_558401059900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401060100")]
        CODE_558401060100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401060200")]
        CODE_558401060200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401060300")]
        CODE_558401060300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401060400")]
        CODE_558401060400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401070100")]
        CODE_558401070100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401070200")]
        CODE_558401070200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401070300")]
        CODE_558401070300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080100")]
        CODE_558401080100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080200")]
        CODE_558401080200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080300")]
        CODE_558401080300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080400")]
        CODE_558401080400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080500")]
        CODE_558401080500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080600")]
        CODE_558401080600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080700")]
        CODE_558401080700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080800")]
        CODE_558401080800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401080900")]
        CODE_558401080900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401081000")]
        CODE_558401081000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401081100")]
        CODE_558401081100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401081200")]
        CODE_558401081200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558401089900")]
        CODE_558401089900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402010000")]
        CODE_558402010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402020000")]
        CODE_558402020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402030000")]
        CODE_558402030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402040000")]
        CODE_558402040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402050000")]
        CODE_558402050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402060000")]
        CODE_558402060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402070000")]
        CODE_558402070000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402080000")]
        CODE_558402080000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402090000")]
        CODE_558402090000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402100000")]
        CODE_558402100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402110000")]
        CODE_558402110000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402120000")]
        CODE_558402120000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402130000")]
        CODE_558402130000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402140000")]
        CODE_558402140000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402150000")]
        CODE_558402150000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402160000")]
        CODE_558402160000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402170000")]
        CODE_558402170000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402180000")]
        CODE_558402180000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402190000")]
        CODE_558402190000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402200000")]
        CODE_558402200000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402210000")]
        CODE_558402210000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402220000")]
        CODE_558402220000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402230000")]
        CODE_558402230000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402240000")]
        CODE_558402240000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402250000")]
        CODE_558402250000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402260000")]
        CODE_558402260000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402270000")]
        CODE_558402270000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402280000")]
        CODE_558402280000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402390000")]
        CODE_558402390000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402400000")]
        CODE_558402400000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402410000")]
        CODE_558402410000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402420000")]
        CODE_558402420000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558402990000")]
        CODE_558402990000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403010000")]
        CODE_558403010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403020000")]
        CODE_558403020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403030000")]
        CODE_558403030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403040000")]
        CODE_558403040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403050000")]
        CODE_558403050000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403060000")]
        CODE_558403060000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403070000")]
        CODE_558403070000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403080000")]
        CODE_558403080000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403090000")]
        CODE_558403090000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403100000")]
        CODE_558403100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403110000")]
        CODE_558403110000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403120000")]
        CODE_558403120000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558403990000")]
        CODE_558403990000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558404010000")]
        CODE_558404010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558404020000")]
        CODE_558404020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558404030000")]
        CODE_558404030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558404040000")]
        CODE_558404040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558405010000")]
        CODE_558405010000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558405020000")]
        CODE_558405020000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558405030000")]
        CODE_558405030000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558405040000")]
        CODE_558405040000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558405990000")]
        CODE_558405990000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010100")]
        CODE_558501010100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010200")]
        CODE_558501010200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010300")]
        CODE_558501010300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010400")]
        CODE_558501010400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010500")]
        CODE_558501010500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010600")]
        CODE_558501010600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010700")]
        CODE_558501010700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010800")]
        CODE_558501010800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501010900")]
        CODE_558501010900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011000")]
        CODE_558501011000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011100")]
        CODE_558501011100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011200")]
        CODE_558501011200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011300")]
        CODE_558501011300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011400")]
        CODE_558501011400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011500")]
        CODE_558501011500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011600")]
        CODE_558501011600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011700")]
        CODE_558501011700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011701")]
        CODE_558501011701,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501011800")]
        CODE_558501011800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020100")]
        CODE_558501020100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020200")]
        CODE_558501020200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020300")]
        CODE_558501020300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020400")]
        CODE_558501020400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020500")]
        CODE_558501020500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020600")]
        CODE_558501020600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020700")]
        CODE_558501020700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020800")]
        CODE_558501020800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501020900")]
        CODE_558501020900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501021000")]
        CODE_558501021000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501021100")]
        CODE_558501021100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501021200")]
        CODE_558501021200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501021300")]
        CODE_558501021300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501021400")]
        CODE_558501021400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030100")]
        CODE_558501030100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030200")]
        CODE_558501030200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030300")]
        CODE_558501030300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030400")]
        CODE_558501030400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030500")]
        CODE_558501030500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030600")]
        CODE_558501030600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030601")]
        CODE_558501030601,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030700")]
        CODE_558501030700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030800")]
        CODE_558501030800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501030900")]
        CODE_558501030900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501031000")]
        CODE_558501031000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501031100")]
        CODE_558501031100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558501039900")]
        CODE_558501039900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010100")]
        CODE_558502010100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010200")]
        CODE_558502010200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010300")]
        CODE_558502010300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010400")]
        CODE_558502010400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010500")]
        CODE_558502010500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010600")]
        CODE_558502010600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010700")]
        CODE_558502010700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010800")]
        CODE_558502010800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502010900")]
        CODE_558502010900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011000")]
        CODE_558502011000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011100")]
        CODE_558502011100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011200")]
        CODE_558502011200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011300")]
        CODE_558502011300,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011400")]
        CODE_558502011400,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011500")]
        CODE_558502011500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011600")]
        CODE_558502011600,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011700")]
        CODE_558502011700,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011800")]
        CODE_558502011800,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502011900")]
        CODE_558502011900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502020100")]
        CODE_558502020100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558502029900")]
        CODE_558502029900,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558503000100")]
        CODE_558503000100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558504000100")]
        CODE_558504000100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558504000200")]
        CODE_558504000200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558601000000")]
        CODE_558601000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558602000000")]
        CODE_558602000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558603000000")]
        CODE_558603000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610100000")]
        CODE_558610100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610200000")]
        CODE_558610200000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610300000")]
        CODE_558610300000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610400000")]
        CODE_558610400000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610500000")]
        CODE_558610500000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610600000")]
        CODE_558610600000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610700000")]
        CODE_558610700000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610800000")]
        CODE_558610800000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558610900000")]
        CODE_558610900000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620100000")]
        CODE_558620100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620200000")]
        CODE_558620200000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620300000")]
        CODE_558620300000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620400000")]
        CODE_558620400000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620500000")]
        CODE_558620500000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620600000")]
        CODE_558620600000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620700000")]
        CODE_558620700000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620800000")]
        CODE_558620800000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558620900000")]
        CODE_558620900000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558621000000")]
        CODE_558621000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558621100000")]
        CODE_558621100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558630100000")]
        CODE_558630100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558630200000")]
        CODE_558630200000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558630300000")]
        CODE_558630300000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558630400000")]
        CODE_558630400000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558630500000")]
        CODE_558630500000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558640100000")]
        CODE_558640100000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558699000000")]
        CODE_558699000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558701000000")]
        CODE_558701000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558702000000")]
        CODE_558702000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558703000000")]
        CODE_558703000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558704000000")]
        CODE_558704000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558705000000")]
        CODE_558705000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558706000000")]
        CODE_558706000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558707000000")]
        CODE_558707000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558708000000")]
        CODE_558708000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558709000000")]
        CODE_558709000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558710000000")]
        CODE_558710000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558711000000")]
        CODE_558711000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558712000000")]
        CODE_558712000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558713000000")]
        CODE_558713000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558714000000")]
        CODE_558714000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558715000000")]
        CODE_558715000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558716000000")]
        CODE_558716000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558717000000")]
        CODE_558717000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558718000000")]
        CODE_558718000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558719000000")]
        CODE_558719000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558720000000")]
        CODE_558720000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558721000000")]
        CODE_558721000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558722000000")]
        CODE_558722000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558723000000")]
        CODE_558723000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558724000000")]
        CODE_558724000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558725000000")]
        CODE_558725000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558726000000")]
        CODE_558726000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558727000000")]
        CODE_558727000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558728000000")]
        CODE_558728000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558729000000")]
        CODE_558729000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558730000000")]
        CODE_558730000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558801000000")]
        CODE_558801000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558802000000")]
        CODE_558802000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558803000000")]
        CODE_558803000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558804000000")]
        CODE_558804000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558805000000")]
        CODE_558805000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558806000000")]
        CODE_558806000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558807000000")]
        CODE_558807000000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("558808000000")]
        CODE_558808000000,
    }
}
