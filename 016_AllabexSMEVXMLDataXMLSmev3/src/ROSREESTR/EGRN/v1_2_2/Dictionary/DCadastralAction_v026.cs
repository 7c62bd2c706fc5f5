using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
    public class DCadastralAction_v026
    {
        /// <summary>
        /// Пространство имен 'http://rosreestr.ru/services/v0.26/commons/directories/cadastralAction'
        /// </summary>
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/cadastralAction";

        /// <summary>
        /// Тип 'urn://artefacts-rosreestr-ru/commons/directories/cadastralAction/1.0.6'
        /// </summary> 
        [SerializableAttribute]
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/cadastralAction")]
        [XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/cadastralAction", IsNullable=false)]
        public enum DCadastralAction
        {
            /// <summary>
            /// Постановка на учет земельного участка
            /// </summary>
            [XmlEnumAttribute("111200001000")]
            CODE_111200001000,
            
            /// <summary>
            /// Постановка на учет здания, сооружения, помещения, объекта незавершенного строительства, единого недвижимого комплекса, машино-места.
            /// </summary>
            [XmlEnumAttribute("111200002000")]
            CODE_111200002000,
            
            /// <summary>
            /// Образование земельного участка путем раздела, перераспределения, выдела
            /// </summary>
            [XmlEnumAttribute("111200003010")]
            CODE_111200003010,
            
            /// <summary>
            /// Преобразование объекта или объектов недвижимости
            /// </summary>
            [XmlEnumAttribute("111200003020")]
            CODE_111200003020,
            
            /// <summary>
            /// Образование части (частей) здания (кроме единого недвижимого комплекса)
            /// </summary>
            [XmlEnumAttribute("111200003030")]
            CODE_111200003030,
            
            /// <summary>
            /// Образование многоконтурного земельного участка
            /// </summary>
            [XmlEnumAttribute("111200003040")]
            CODE_111200003040,
            
            /// <summary>
            /// Образование части (частей) предприятия как имущественного комплекса
            /// </summary>
            [XmlEnumAttribute("111200003050")]
            CODE_111200003050,
            
            /// <summary>
            /// Образование здания путем его раздела (кроме единого недвижимого комплекса)
            /// </summary>
            [XmlEnumAttribute("111200003060")]
            CODE_111200003060,
            
            /// <summary>
            /// Выявление ранее учтенных объектов недвижимости в качестве правообладателей таких объектов недвижимости
            /// </summary>
            [XmlEnumAttribute("111200003070")]
            CODE_111200003070,
            
            /// <summary>
            /// Снятие с учета объекта недвижимости
            /// </summary>
            [XmlEnumAttribute("111200004000")]
            CODE_111200004000,
        }
    }
}
