using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractCadastralPlanTerritoryV02
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_cadastral_plan_territory", Namespace = "", IsNullable = false)]
        public class ExtractCadastralPlanTerritory
        {
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("cadastral_blocks")]
            public CadastralBlocks CadastralBlocks { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class CadastralBlock
        {
            /// <summary>
            /// Кадастровый номер
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("cadastral_number")]
            public string CadastralNumber { get; set; }

            /// <summary>
            /// Реквизиты квартала
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("area_quarter")]
            public TCommonTypesObjectsV02.AreaQuarter AreaQuarter { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("record_data")]
            public TCommonTypesObjectsV02.RecordData RecordData { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("spatial_data")]
            public TCommonTypesObjectsV02.SpatialDataType SpatialData { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("subject_boundaries")]
            public TCommonTypesObjectsV02.SubjectBoundariesType SubjectBoundaries { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("municipal_boundaries")]
            public TCommonTypesObjectsV02.MunicipalBoundariesType MunicipalBoundaries { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("inhabited_locality_boundaries")]
            public TCommonTypesObjectsV02.InhabitedLocalityBoundariesType InhabitedLocalityBoundaries { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("coastline_boundaries")]
            public TCommonTypesObjectsV02.CoastlineBoundariesType CoastlineBoundaries { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("zones_and_territories_boundaries")]
            public TCommonTypesObjectsV02.ZonesAndTerritoriesBoundariesType ZonesAndTerritoriesBoundaries { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("surveying_project")]
            public TCommonTypesObjectsV02.SurveyingProjectType SurveyingProject { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("oms_points")]
            public TCommonTypesObjectsV02.OMSPoints OMSPoints { get; set; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
        public class CadastralBlocks
        {
            [System.Xml.Serialization.XmlElementAttribute("cadastral_block")]
            public List<CadastralBlock> CadastralBlockList { get; set; }
        }
    }
}
