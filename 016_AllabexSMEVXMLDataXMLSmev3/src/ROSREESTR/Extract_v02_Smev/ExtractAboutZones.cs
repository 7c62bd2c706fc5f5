namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Корневой тип для выписки о зоне с особыми условиями использования территории
    /// </summary>
    public class ExtractAboutZonesV02
    {
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("extract_about_zone", Namespace = "", IsNullable = false)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ExtractAboutZones
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("zone_territory_coastline_surveying")]
            public ExtractAboutZonesV02.ZoneTerritoryCoastlineSurveying ZoneTerritoryCoastlineSurveying { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class SurveyingProject
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("survey_project_num")]
            public string SurveyProjectNum { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("type_boundary")]
            public TDictV02.Dict TypeBoundary { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("old_account_number")]
            public string OldAccountNumber { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public TCommonTypesObjectsV02.RecordInfoAllDates RecordInfo { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("decision_requisites")]
            public TResolutionRequisitesV02.ResolutionRequisites DecisionRequisites { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("forming_parcels")]
            public TCommonTypesObjectsV02.FormingParcelsNumberContours FormingParcels { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class Coastline
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("reg_numb_border")]
            public string RegNumbBorder { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("type_boundary")]
            public TDictV02.Dict TypeBoundary { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public TCommonTypesObjectsV02.RecordInfoAllDates RecordInfo { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlArrayAttribute("decisions_requisites")]
            [System.Xml.Serialization.XmlArrayItemAttribute("decision_requisites", IsNullable = false)]
            public System.Collections.Generic.List<TResolutionRequisitesV02.ResolutionRequisites> DecisionsRequisites { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("contours_location")]
            public TCommonTypesObjectsV02.BoundContoursLocationOut ContoursLocation { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ObjectZonesAndTerritories
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("description")]
            public string Description { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("name_by_doc")]
            public string NameByDoc { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("type_zone")]
            public TDictV02.Dict TypeZone { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("number")]
            public string Number { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("index")]
            public string Index { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("authority_decision")]
            public string AuthorityDecision { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("other")]
            public string Other { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ZonesAndTerritory
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("reg_numb_border")]
            public string RegNumbBorder { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("type_boundary")]
            public TDictV02.Dict TypeBoundary { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public TCommonTypesObjectsV02.RecordInfoAllDates RecordInfo { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public ExtractAboutZonesV02.ObjectZonesAndTerritories Object { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlArrayAttribute("decisions_requisites")]
            [System.Xml.Serialization.XmlArrayItemAttribute("decision_requisites", IsNullable = false)]
            public System.Collections.Generic.List<TResolutionRequisitesV02.ResolutionRequisites> DecisionsRequisites { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("content_restrict_encumbrances")]
            public string ContentRestrictEncumbrances { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("permitted_uses")]
            public TCommonTypesObjectsV02.ZonePermittedUses PermittedUses { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("map_plan_information")]
            public TCommonTypesObjectsV02.InformationFund MapPlanInformation { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("contours_location")]
            public TCommonTypesObjectsV02.BoundContoursLocationOut ContoursLocation { get; set; }

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("included_parcels")]
            public TCommonTypesObjectsV02.IncludedParcels IncludedParcels { get; set; }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ZoneTerritoryCoastlineSurveying
        {

            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("coastline", Type = typeof(ExtractAboutZonesV02.Coastline))]
            [System.Xml.Serialization.XmlElementAttribute("surveying_project", Type = typeof(ExtractAboutZonesV02.SurveyingProject))]
            [System.Xml.Serialization.XmlElementAttribute("zones_and_territories", Type = typeof(ExtractAboutZonesV02.ZonesAndTerritory))]
            public object Item { get; set; }
        }
    }
}
