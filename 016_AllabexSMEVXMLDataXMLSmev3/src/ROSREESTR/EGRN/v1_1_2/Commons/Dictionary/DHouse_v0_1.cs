namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary
{
    public class DHouse_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/directories/house";

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/house")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/directories/house", IsNullable = false)]
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.6.1590.0")]
        public enum DHouse
        {
            [System.Xml.Serialization.XmlEnumAttribute("д")]
            Дом,

            [System.Xml.Serialization.XmlEnumAttribute("к")]
            Корпус,

            [System.Xml.Serialization.XmlEnumAttribute("стр")]
            Строение,

            [System.Xml.Serialization.XmlEnumAttribute("срж")]
            Сооружение,

            [System.Xml.Serialization.XmlEnumAttribute("влд")]
            Владение,

            [System.Xml.Serialization.XmlEnumAttribute("двлд")]
            Домовладение,

            [System.Xml.Serialization.XmlEnumAttribute("ГСК")]
            ГСК,

            [System.Xml.Serialization.XmlEnumAttribute("гараж")]
            Гараж,

            [System.Xml.Serialization.XmlEnumAttribute("казарма")]
            Казарма,

            [System.Xml.Serialization.XmlEnumAttribute("уч-к")]
            Участок,

            [System.Xml.Serialization.XmlEnumAttribute("бокс")]
            Бокс,

            [System.Xml.Serialization.XmlEnumAttribute("в/ч")]
            ВоеннаяЧасть,

            [System.Xml.Serialization.XmlEnumAttribute("блок")]
            Блок,

            [System.Xml.Serialization.XmlEnumAttribute("литера")]
            Литера,
        }
    }
}
