using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public class ExtractAboutBoundariesV02
    {
        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class MunicipalInhabitedLocalityBoundary
        {

            [System.Xml.Serialization.XmlElementAttribute("reg_numb_border")]
            public string RegNumbBorder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("type_boundary")]
            public TDictV02.Dict TypeBoundary { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public TCommonTypesObjectsV02.RecordInfoAllDates RecordInfo { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("decisions_requisites")]
            [System.Xml.Serialization.XmlArrayItemAttribute("decision_requisites", IsNullable = false)]
            public List<TResolutionRequisitesV02.ResolutionRequisites> DecisionsRequisites { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("map_plan_information")]
            public TCommonTypesObjectsV02.InformationFund MapPlanInformation { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("contours_location")]
            public TCommonTypesObjectsV02.BoundContoursLocationOut ContoursLocation { get; set; }
        }

        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class SubjectBoundary
        {

            [System.Xml.Serialization.XmlElementAttribute("reg_numb_border")]
            public string RegNumbBorder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("type_boundary")]
            public TDictV02.Dict TypeBoundary { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public TCommonTypesObjectsV02.RecordInfoAllDates RecordInfo { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("special_notes")]
            public SpecialNotes SpecialNotes { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("decisions_requisites")]
            [System.Xml.Serialization.XmlArrayItemAttribute("decision_requisites", IsNullable = false)]
            public List<TResolutionRequisitesV02.ResolutionRequisites> DecisionsRequisites { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("map_plan_information")]
            public TCommonTypesObjectsV02.InformationFund MapPlanInformation { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("contours_location")]
            public TCommonTypesObjectsV02.BoundContoursLocationOut ContoursLocation { get; set; }
        }

        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class SpecialNotes
        {

            [System.Xml.Serialization.XmlElementAttribute("neighbour_regions")]
            public TCommonTypesObjectsV02.NeighbourRegions NeighbourRegions { get; set; }
        }

        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [XmlType(IncludeInSchema = false)]
        public enum BoundaryRecordType
        {
            [XmlEnum("inhabited_locality_boundary")]
            InhabitedLocalityBoundary,
            [XmlEnum("municipal_boundary")]
            MunicipalBoundary,
            [XmlEnum("subject_boundary")]
            SubjectBoundary,
        }

        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class BoundaryRecord
        {

            [System.Xml.Serialization.XmlElementAttribute("inhabited_locality_boundary", typeof(MunicipalInhabitedLocalityBoundary))]
            [System.Xml.Serialization.XmlElementAttribute("municipal_boundary", typeof(MunicipalInhabitedLocalityBoundary))]
            [System.Xml.Serialization.XmlElementAttribute("subject_boundary", typeof(SubjectBoundary))]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("DataType")]
            public object Data { get; set; }

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public BoundaryRecordType DataType { get; set; }
        }

        [System.Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("extract_about_boundary", Namespace = "", IsNullable = false)]
        public partial class ExtractAboutBoundary
        {

            [System.Xml.Serialization.XmlElementAttribute("details_statement")]
            public TDetailsStatementV02.DetailsStatement DetailsStatement { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("details_request")]
            public TDetailsStatementV02.DetailsRequest DetailsRequest { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("boundary_record")]
            public BoundaryRecord BoundaryRecord { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("guid")]
            public string Guid { get; set; }
        }
    }
}
