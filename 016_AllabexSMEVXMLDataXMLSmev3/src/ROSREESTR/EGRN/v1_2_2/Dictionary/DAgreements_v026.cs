using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
    public class DAgreements_v026
    {
        /// <summary>
        /// Пространство имен 'http://rosreestr.ru/services/v0.26/commons/directories/agreements'
        /// </summary>
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/agreements";

        /// <summary>
        /// Тип 'urn://x-artefacts-rosreestr-ru/outgoing/enumerations/dActualDataAgreements/1.0.1'
        /// </summary> 
        [SerializableAttribute]
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/agreements")]
        [XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/agreements", IsNullable=false)]
        public enum DActualDataAgreements
        {
            /// <summary>
            /// Подтверждаю достоверность направляемых сведений
            /// </summary>
            [XmlEnumAttribute("01")]
            CODE_01,
            
            /// <summary>
            /// Подтверждаю факт получения согласия собственника(собственников) помещения(помещений), в котором(ых) расположено ОНИ
            /// </summary>
            [XmlEnumAttribute("02")]
            CODE_02,
            
            /// <summary>
            /// Подтверждаю факт того, что контур(контура) зоны (территории) не задекларирован(ы) в документе территориального планирования (закрепленной проекте планировки территории)
            /// </summary>
            [XmlEnumAttribute("03")]
            CODE_03,
            
            /// <summary>
            /// Подтверждаю факт того, что информация о ЗОУИТ не отображена на картографической основе ГКН, но есть в документе о функциональном зонировании
            /// </summary>
            [XmlEnumAttribute("04")]
            CODE_04,
        }
        
        /// <summary>
        /// Тип 'urn://x-artefacts-rosreestr-ru/outgoing/enumerations/dPersDataAgreements/1.0.1'
        /// </summary> 
        [SerializableAttribute]
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/agreements")]
        [XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/agreements", IsNullable=false)]
        public enum DPersDataAgreements
        {
            /// <summary>
            /// Подтверждаю факт получения согласия лица, данные которого предоставляются
            /// </summary>
            [XmlEnumAttribute("01")]
            CODE_01,
            
            /// <summary>
            /// Представитель юридического лица
            /// </summary>
            [XmlEnumAttribute("02")]
            CODE_02,
        }
        
        /// <summary>
        /// Тип 'urn://x-artefacts-rosreestr-ru/outgoing/enumerations/dQualityOfServiceAgreements/1.0.1'
        /// </summary> 
        [SerializableAttribute]
        [GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [XmlTypeAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/agreements")]
        [XmlRootAttribute(Namespace="http://rosreestr.ru/services/v0.26/commons/directories/agreements", IsNullable=false)]
        public enum DQualityOfServiceAgreements
        {
            /// <summary>
            /// Подтверждаю факт направления в адрес кадастровой палаты не ранее, чем за 3 месяца до даты направления обращения
            /// </summary>
            [XmlEnumAttribute("01")]
            CODE_01,
            
            /// <summary>
            /// Подтверждаю факт направления с обоснованием подачи в адрес кадастровой палаты не ранее, чем за 3 месяца до даты направления обращения
            /// </summary>
            [XmlEnumAttribute("02")]
            CODE_02,
        }
    }
}
