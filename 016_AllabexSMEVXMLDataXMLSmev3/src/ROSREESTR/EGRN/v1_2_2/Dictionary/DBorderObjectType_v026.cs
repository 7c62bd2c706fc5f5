using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
    public class DBorderObjectType_v026
    {
        /// <summary>
        /// Пространство имен 'http://rosreestr.ru/services/v0.26/commons/directories/borderObjectType'
        /// </summary>
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/borderObjectType";

        /// <summary>
        /// Тип 'urn://artefacts-rosreestr-ru/commons/directories/borderObjectType/1.0.1'
        /// </summary> 
        [SerializableAttribute]
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/borderObjectType")]
        [XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/borderObjectType", IsNullable=false)]
        public enum DBorderObjectType
        {
            /// <summary>
            /// Земельный участок
            /// </summary>
            [XmlEnumAttribute("1")]
            CODE_1,
            
            /// <summary>
            /// Единое здание
            /// </summary>
            [XmlEnumAttribute("2")]
            CODE_2,
            
            /// <summary>
            /// Здание
            /// </summary>
            [XmlEnumAttribute("3")]
            CODE_3,
            
            /// <summary>
            /// Сооружение
            /// </summary>
            [XmlEnumAttribute("4")]
            CODE_4,
            
            /// <summary>
            /// Объект незавершенного строительства
            /// </summary>
            [XmlEnumAttribute("5")]
            CODE_5,
            
            /// <summary>
            /// ЕНК
            /// </summary>
            [XmlEnumAttribute("6")]
            CODE_6,
            
            /// <summary>
            /// Помещение
            /// </summary>
            [XmlEnumAttribute("7")]
            CODE_7,
            
            /// <summary>
            /// Предприятие как имущественный комплекс
            /// </summary>
            [XmlEnumAttribute("8")]
            CODE_8,
            
            /// <summary>
            /// Машино-место
            /// </summary>
            [XmlEnumAttribute("9")]
            CODE_9,
            
            /// <summary>
            /// Часть здания
            /// </summary>
            [XmlEnumAttribute("10")]
            CODE_10,
            
            /// <summary>
            /// Часть сооружения
            /// </summary>
            [XmlEnumAttribute("11")]
            CODE_11,
            
            /// <summary>
            /// Часть помещения
            /// </summary>
            [XmlEnumAttribute("12")]
            CODE_12,
            
            /// <summary>
            /// Конструктивный элемент (Залы, этажи в здании, сооружении)
            /// </summary>
            [XmlEnumAttribute("13")]
            CODE_13,
            
            /// <summary>
            /// Объект недвижимости, подлежащий включению в ЕГРН на основании ФЗ №218
            /// </summary>
            [XmlEnumAttribute("14")]
            CODE_14,
            
            /// <summary>
            /// Объект сведения о котором составляют ЕГРН
            /// </summary>
            [XmlEnumAttribute("15")]
            CODE_15,
            
            /// <summary>
            /// Новый объект
            /// </summary>
            [XmlEnumAttribute("17")]
            CODE_17,
            
            /// <summary>
            /// Единый недвижимый комплекс
            /// </summary>
            [XmlEnumAttribute("18")]
            CODE_18,
        }
    }
}
