using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
    public class DContractor_v026
    {
        /// <summary>
        /// Пространство имен 'http://rosreestr.ru/services/v0.26/commons/directories/contractor'
        /// </summary>
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/contractor";

        /// <summary>
        /// Тип 'urn://artefacts-rosreestr-ru/commons/directories/contractor/1.0.3'
        /// </summary> 
        [SerializableAttribute]
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/contractor")]
        [XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/contractor", IsNullable=false)]
        public enum DContractor
        {
            /// <summary>
            /// Федеральные органы исполнительной власти
            /// </summary>
            [XmlEnumAttribute("1")]
            CODE_1,
            
            /// <summary>
            /// Органы исполнительной власти субъектов Российской Федерации; органы местного самоуправления; государственные учреждения
            /// </summary>
            [XmlEnumAttribute("2")]
            CODE_2,
            
            /// <summary>
            /// Юридические лица (за исключением государственных учреждений) и индивидуальные предприниматели; физические лица
            /// </summary>
            [XmlEnumAttribute("3")]
            CODE_3,
        }
    }
}
