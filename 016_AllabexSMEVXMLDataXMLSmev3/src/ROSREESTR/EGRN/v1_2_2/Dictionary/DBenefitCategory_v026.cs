using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
    public class DBenefitCategory_v026
    {
        /// <summary>
        /// Пространство имен 'http://rosreestr.ru/services/v0.26/commons/directories/benefitCategory'
        /// </summary>
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/benefitCategory";

        /// <summary>
        /// Тип 'urn://artefacts-rosreestr-ru/commons/directories/benefitCategory/1.0.3'
        /// </summary> 
        [SerializableAttribute]
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/benefitCategory")]
        [XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/benefitCategory", IsNullable=false)]
        public enum DBenefitCategory
        {
            /// <summary>
            /// Ветераны и инвалиды Великой Отечественной войны
            /// </summary>
            [XmlEnumAttribute("358000000001")]
            CODE_358000000001,
            
            /// <summary>
            /// Военнослужащие, лица начальствующего и рядового состава органов внутренних дел и т.д., погибшие (умершие) из числа указанных лиц
            /// </summary>
            [XmlEnumAttribute("358000000002")]
            CODE_358000000002,
            
            /// <summary>
            /// Ветераны и инвалиды боевых действий
            /// </summary>
            [XmlEnumAttribute("358000000003")]
            CODE_358000000003,
            
            /// <summary>
            /// Все физические лица (за исключением лиц освобожденных от уплаты)
            /// </summary>
            [XmlEnumAttribute("358000000007")]
            CODE_358000000007,
            
            /// <summary>
            /// Собственники жилых помещений в муниципальном жилищном фонде
            /// </summary>
            [XmlEnumAttribute("358000000008")]
            CODE_358000000008,
            
            /// <summary>
            /// Физические лица находящиеся в части имущества в муниципальной собственности
            /// </summary>
            [XmlEnumAttribute("358000000009")]
            CODE_358000000009,
            
            /// <summary>
            /// Все физические и юридические лица
            /// </summary>
            [XmlEnumAttribute("358000000010")]
            CODE_358000000010,
            
            /// <summary>
            /// Организации-собственники имущества, переданного в доверительное управление управляющим организациям
            /// </summary>
            [XmlEnumAttribute("358000000011")]
            CODE_358000000011,
            
            /// <summary>
            /// Резиденты особых экономических зон
            /// </summary>
            [XmlEnumAttribute("358000000012")]
            CODE_358000000012,
            
            /// <summary>
            /// Кадастровые инженеры
            /// </summary>
            [XmlEnumAttribute("358000000013")]
            CODE_358000000013,
            
            /// <summary>
            /// Федеральные государственные гражданские служащие Федеральной службы государственной регистрации, кадастра и картографии
            /// </summary>
            [XmlEnumAttribute("358000000014")]
            CODE_358000000014,
            
            /// <summary>
            /// Лица, проживающие на территориях муниципальных образований Курской области
            /// </summary>
            [XmlEnumAttribute("358000000015")]
            CODE_358000000015,
        }
    }
}
