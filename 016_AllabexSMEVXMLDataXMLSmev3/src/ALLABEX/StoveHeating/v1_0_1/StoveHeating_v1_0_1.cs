using System;
using Allabex.SMEV.XML.XML;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.StoveHeatingHelper;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1
{
    public class StoveHeating_v1_0_1
    {
        public const string NAMESPACE = "urn://x-artefacts-allabex-ru/stove-heating/1.0.1";

        public static readonly string XSD = AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ALLABEX/StoveHeating/v1_0_1/stove-heating-v1_0_1.xsd");

        /// <summary>
        /// Данные о сведениях о наличии печного отопления при наличии газоснабжения
        /// </summary>
        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute("StoveHeatingRequest", Namespace = NAMESPACE, IsNullable = false)]
        public class StoveHeatingRequestType : BaseStoveHeatingRequestType<StoveHeatingTypes_v1_0_1.AddressType, StoveHeatingTypes_v1_0_1.DeclarantType>
        {
            /// <summary>
            /// Идентификатор просмотра сведений ЕГР ЗАГС
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ISC")]
            public override string ISC { get; set; }
        }

        /// <summary>
        /// Данные о сведениях о наличии печного отопления при наличии газоснабжения
        /// </summary>
        [Serializable]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3221.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute("StoveHeatingResponse", Namespace = NAMESPACE, IsNullable = false)]
        public class StoveHeatingResponseType : Xml, IStoveHeatingResponseType
        {
            public StoveHeatingResponseType()
            {
                Namespaces.Add("sh", StoveHeating_v1_0_1.NAMESPACE);
                Namespaces.Add("sht", StoveHeatingTypes_v1_0_1.NAMESPACE);
            }

            /// <summary>
            /// Данные об объекте недвижимости, сведения о строении
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Building")]
            public StoveHeatingTypes_v1_0_1.BuildingType Building { get; set; }

            /// <summary>
            /// Уникальный идентификатор (номер) родительского запроса
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("RequestID")]
            public string RequestID { get; set; }

            /// <summary>
            /// Код ОКТМО
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("OKTMO")]
            public string OKTMO { get; set; }

            /// <summary>
            /// Идентификатор просмотра сведений ЕГР ЗАГС
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ISC")]
            public string ISC { get; set; }
        }
    }
}
