using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractCadastralValuePropertyV02
    {
        public const string ROOT_NAME = "extract_cadastral_value_property";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_cadastral_value_property", Namespace = "", IsNullable = false)]
        public class ExtractCadastralValueProperty
        {
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("base_data")]
            public TCommonTypesObjectsV02.BaseData BaseData { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("date_available_information", DataType = "date")]
            public DateTime? DateAvailableInformation { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cost")]
            public TCommonTypesObjectsV02.CostAllType Cost { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("special_marks")]
            public string SpecialMarks { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }
    }
}
