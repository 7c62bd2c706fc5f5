using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using DHousingPurpose_v0_1 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DHousingPurpose_v0_1;
using DObjectPurpose_v0_1 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DObjectPurpose_v0_1;
using DRoomPurpose_v0_1 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRoomPurpose_v0_1;
using DUnitType_v0_1 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DUnitType_v0_1;
using DUsageType_v0_1 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DUsageType_v0_1;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons
{
    public class TObject_v0_1
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.1/commons/TObject";
        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/ROSREESTR/EGRN/v1_1_2/Commons/TObject.xsd");

        public static readonly XmlQualifiedName QualifiedName = new XmlQualifiedName("obj", NAMESPACE);

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("object", Namespace = NAMESPACE, IsNullable = false)]
        public class TEGRNRequestObject : TObject_v0_1.TBasicObject
        {
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObject))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TInterdepObject))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TEGRNRequestObject))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TPikObject))]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TBasicObject : Xml, EgrnObject.IBasicObject
        {
            [XmlElement("objectTypeCode")]
            public string ObjectTypeCode { get; set; }
            [XmlIgnore]
            public bool ObjectTypeCodeSpecified => !string.IsNullOrWhiteSpace(ObjectTypeCode);

            [XmlElement("customTypeDesc")]
            public string CustomTypeDesc { get; set; }
            [XmlIgnore]
            public bool CustomTypeDescSpecified => !string.IsNullOrWhiteSpace(CustomTypeDesc);

            [XmlElement("cadastralNumber")]
            public TCadastralNumberBase CadastralNumber { get; set; }

            [XmlElement("address")]
            public List<TAddress_v0_1.TAddress> Address { get; set; }

            [XmlElement("physicalProperties")]
            public TObjectPhysicalProperties PhysicalProperties { get; set; }

            [XmlElement("notes")]
            public TObjectNotes Notes { get; set; }

            [XmlAttribute("_id", DataType = "token")]
            public string ID { get; set; }
            [XmlIgnore]
            public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);

            public TBasicObject()
            {
                Namespaces.Add(TObject_v0_1.QualifiedName);
            }
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TCadastralNumberBlock : TObject_v0_1.TCadastralNumberBase
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TRequestCadastralNumber : TObject_v0_1.TCadastralNumberBase
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TCadastralNumber : TObject_v0_1.TCadastralNumberBase
        {
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TCadastralNumberBlock))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TRequestCadastralNumber))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TCadastralNumber))]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TCadastralNumberBase : EgrnObject.ICadastralNumberBase<TObject_v0_1.CadastralNumberType>
        {
            [XmlElement("cadastralNumber", typeof(string))]
            [XmlElement("conditionalNumber", typeof(string))]
            [XmlElement("oldCadastralNumber", typeof(string))]
            [XmlChoiceIdentifier(nameof(NumberType))]
            public string Number { get; set; }
            [XmlIgnore]
            public bool NumberSpecified => !string.IsNullOrWhiteSpace(Number);

            [XmlIgnore]
            public CadastralNumberType NumberType { get; set; }
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TObjectNotes
        {
            [System.Xml.Serialization.XmlElementAttribute("noteGroup", typeof(TObject_v0_1.TObjectNotesNoteGroup))]
            public TObjectNotesNoteGroup NoteGroup { get; set; }
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
        public class TObjectNotesNoteGroup
        {
            [System.Xml.Serialization.XmlAnyElementAttribute("objectNote", Namespace = NAMESPACE)]
            public List<XmlElement> Any { get; set; }
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TInterdepObject : TObject_v0_1.TBasicObject
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TObject : TObject_v0_1.TBasicObject
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TPikObject : TObject_v0_1.TBasicObject
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        public class TPikObjects
        {
            [System.Xml.Serialization.XmlElementAttribute("objectPik")]
            public List<TObject_v0_1.TPikObject> ObjectPik { get; set; }
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        public class TEGRNRequestCadastralBlock : TObject_v0_1.CadastralBlock
        {
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TEGRNRequestCadastralBlock))]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class CadastralBlock
        {
            [System.Xml.Serialization.XmlElementAttribute("number")]
            public TObject_v0_1.TCadastralNumberBlock Number { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Orient")]
            public string Orient { get; set; }
            [XmlIgnore]
            public bool OrientSpecified => !string.IsNullOrWhiteSpace(Orient);

            [System.Xml.Serialization.XmlAttributeAttribute("_id", DataType = "token")]
            public string ID { get; set; }
            [XmlIgnore]
            public bool IDSpecified => !string.IsNullOrWhiteSpace(ID);
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        public class TObjectPhysicalProperties : EgrnObject.IObjectPhysicalProperties<TObject_v0_1.TPhysicalValue, DUnitType_v0_1.DUnitType, TObject_v0_1.TPhysicalValueType>
        {
            [System.Xml.Serialization.XmlElementAttribute("property")]
            public List<TObject_v0_1.TPhysicalValue> Items { get; set; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TMoneyPhysicalValue))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TVolumePhysicalValue))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TAreaPhysicalValue))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TLengthPhysicalValue))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TPhysicalValue))]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        public abstract class PhysicalValue : Xml, EgrnObject.IPhysicalValue<DUnitType_v0_1.DUnitType, TObject_v0_1.TPhysicalValueType>
        {
            [System.Xml.Serialization.XmlElementAttribute("unitType")]
            public DUnitType_v0_1.DUnitType? UnitType { get; set; }
            [XmlIgnore]
            public bool UnitTypeSpecified => UnitType != null;

            [System.Xml.Serialization.XmlElementAttribute("value", DataType = "decimal")]
            public decimal Value { get; set; }

            [System.Xml.Serialization.XmlIgnore()]
            public TObject_v0_1.TPhysicalValueType? Type { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("type")]
            public TObject_v0_1.TPhysicalValueType TypeSerializable
            {
                get => Type.Value;
                set => Type = value;
            }
            [XmlIgnore]
            public bool TypeSerializableSpecified => Type.HasValue;

            protected PhysicalValue()
            {
                Namespaces.Add(TObject_v0_1.QualifiedName);
                Namespaces.Add(W3C.XMLSchemaInstance.QualifiedName);
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TMoneyPhysicalValue))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TVolumePhysicalValue))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TAreaPhysicalValue))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TLengthPhysicalValue))]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        public class TPhysicalValue : TObject_v0_1.PhysicalValue
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TMoneyPhysicalValue : TObject_v0_1.TPhysicalValue
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TVolumePhysicalValue : TObject_v0_1.TPhysicalValue
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TAreaPhysicalValue : TObject_v0_1.TPhysicalValue
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        public class TLengthPhysicalValue : TObject_v0_1.TPhysicalValue
        {
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectHousingPurposeNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectRoomPurposeNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectPikNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectOldCadastralNumberPurposeNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectMarkNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectUsagePurposeNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectInventoryNumNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectTextNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectFloorNote))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(TObject_v0_1.TObjectDefinitionMPNote))]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot(Namespace = NAMESPACE, IsNullable = true)]
        public class TSomeObjectNote : Xml
        {
            [System.Xml.Serialization.XmlElementAttribute("propertyNote", typeof(TObject_v0_1.TProp))]
            public TObject_v0_1.TProp PropertyNote { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("mark", DataType = "boolean")]
            public bool? Mark { get; set; }
            [XmlIgnore]
            public bool MarkSpecified => Mark.HasValue;

            [System.Xml.Serialization.XmlElementAttribute("oldCadastralNumber")]
            public string OldCadastralNumber { get; set; }
            [XmlIgnore]
            public bool OldCadastralNumberSpecified => !string.IsNullOrWhiteSpace(OldCadastralNumber);

            [XmlIgnore()]
            public DObjectNoteType? NoteType { get; set; }

            [XmlAttribute("noteType")]
            public DObjectNoteType NoteTypeSerializable
            {
                get => NoteType.Value;
                set => NoteType = value;
            }
            [XmlIgnore]
            public bool NoteTypeSerializableSpecified => NoteType != null;

            [System.Xml.Serialization.XmlElementAttribute("housingPurpose")]
            public DHousingPurpose_v0_1.DHousingPurpose? HousingPurpose { get; set; }
            [XmlIgnore]
            public bool HousingPurposeSpecified => HousingPurpose != null;

            [System.Xml.Serialization.XmlElementAttribute("roomPurpose")]
            public DRoomPurpose_v0_1.DRoomPurpose? RoomPurpose { get; set; }
            [XmlIgnore]
            public bool RoomPurposeSpecified => RoomPurpose != null;

            [System.Xml.Serialization.XmlElementAttribute("note")]
            public string Note { get; set; }
            [XmlIgnore]
            public bool NoteSpecified => !string.IsNullOrWhiteSpace(Note);

            [System.Xml.Serialization.XmlElementAttribute("definitionMP")]
            public string DefinitionMp { get; set; }
            [XmlIgnore]
            public bool DefinitionMpSpecified => !string.IsNullOrWhiteSpace(DefinitionMp);

            [System.Xml.Serialization.XmlElementAttribute("inventoryNum")]
            public string InventoryNum { get; set; }
            [XmlIgnore]
            public bool InventoryNumSpecified => !string.IsNullOrWhiteSpace(InventoryNum);

            [System.Xml.Serialization.XmlElementAttribute("floor")]
            public string Floor { get; set; }
            [XmlIgnore]
            public bool FloorSpecified => !string.IsNullOrWhiteSpace(Floor);

            [System.Xml.Serialization.XmlArrayAttribute("pik")]
            [System.Xml.Serialization.XmlArrayItemAttribute("objectPik", IsNullable = false)]
            public List<TObject_v0_1.TPikObject> Pik { get; set; }

            public TSomeObjectNote()
            {
                Namespaces.Add(TObject_v0_1.QualifiedName);
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/TObject")]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        public class TProp
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute("usageType", typeof(DUsageType_v0_1.DUsageType))]
            [System.Xml.Serialization.XmlElementAttribute("objectPurpose", typeof(DObjectPurpose_v0_1.DObjectPurpose))]
            public object Prop { get; set; }
            [XmlIgnore]
            public bool PropSpecified => Prop != null;
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectOldCadastralNumberPurposeNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectRoomPurposeNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectHousingPurposeNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectUsagePurposeNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectTextNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectMarkNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectPikNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectFloorNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectInventoryNumNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [DesignerCategory("code")]
        [Serializable]
        [XmlType(Namespace = NAMESPACE)]
        [XmlRoot("objectNote", Namespace = NAMESPACE)]
        public class TObjectDefinitionMPNote : TObject_v0_1.TSomeObjectNote
        {
        }

        /// <remarks/>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/TObject", IncludeInSchema = false)]
        public enum CadastralNumberType
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("cadastralNumber")]
            CadastralNumber = 1,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("conditionalNumber")]
            ConditionalNumber = 2,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("oldCadastralNumber")]
            OldCadastralNumber = 3,
        }

        /// <remarks/>
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
        public enum TPhysicalValueType
        {
            /// <remarks/>
            [XmlEnum("area")]
            Area = 1,

            /// <remarks/>
            [XmlEnum("builtupArea")]
            BuiltupArea = 2,

            /// <remarks/>
            [XmlEnum("length")]
            Length = 3,

            /// <remarks/>
            [XmlEnum("height")]
            Height = 4,

            /// <remarks/>
            [XmlEnum("depth")]
            Depth = 5,

            /// <remarks/>
            [XmlEnum("occurenceDepth")]
            OccurenceDepth = 6,

            /// <remarks/>
            [XmlEnum("volume")]
            Volume = 7,

            /// <remarks/>
            [XmlEnum("cost")]
            Cost = 8,
        }

        /// <remarks/>
        [Serializable]
        [GeneratedCode("System.Xml", "4.6.1590.0")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rosreestr.ru/services/v0.1/commons/TObject")]
        public enum DObjectNoteType
        {
            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("pif")]
            Pif,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("mortgage")]
            Mortgage,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("mortgageOwner")]
            MortgageOwner,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("note")]
            Note,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("usagePurpose")]
            UsagePurpose,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("housingPurpose")]
            HousingPurpose,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("roomPurpose")]
            RoomPurpose,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("definitionMP")]
            DefinitionMp,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("inventoryNum")]
            InventoryNum,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("floor")]
            Floor,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("pik")]
            Pik,

            /// <remarks/>
            [System.Xml.Serialization.XmlEnumAttribute("oldCadastralNumber")]
            OldCadastralNumber,
        }
    }
}
