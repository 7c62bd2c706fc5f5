#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev {
    using System;
    
    
    public partial class TCommonTypesObjectsV02 {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class ParamsRoomObject_RoomRecord {
            
            [System.Xml.Serialization.XmlElementAttribute("location_in_build")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.LocationInBuild LocationInBuild {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LevelAll : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ILevel {
            
            [System.Xml.Serialization.XmlElementAttribute("floor")]
            public string Floor {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("floor_type")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02.Dict FloorType {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("plan_number")]
            public string PlanNumber {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("description")]
            public string Description {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("plans")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.Plans Plans {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class Plan {
            
            [System.Xml.Serialization.XmlElementAttribute("file_link")]
            public string FileLink {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("file_ref")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.FileRef FileRef {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("scale")]
            public string Scale {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class FileRef {
            
            [System.Xml.Serialization.XmlElementAttribute("file_storage_guid", typeof(FileStorageGuid))]
            [System.Xml.Serialization.XmlElementAttribute("file_storage_path", typeof(FileStoragePath))]
            public object Item {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class FileStorageGuid {
            
            [System.Xml.Serialization.XmlElementAttribute("guid")]
            public string Guid {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class FileStoragePath {
            
            [System.Xml.Serialization.XmlElementAttribute("path")]
            public string Path {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ParamsRoomWithoutSpecialType {
            
            [System.Xml.Serialization.XmlElementAttribute("area")]
            public decimal Area {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("permitted_uses")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.PermittedUses PermittedUses {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("purpose")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02.Dict Purpose {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("type")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02.Dict Type {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("common_property")]
            public bool CommonProperty {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("service")]
            public bool Service {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
        public class CarParkingSpaceRecord {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.Area Params {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address_room")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationCarParkingSpace AddressRoom {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("right_record")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RightRecordIndivid RightRecord {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("restrict_records")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RestrictRecordsIndividNoPart RestrictRecords {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
        public class DataObjectCarParkingSpace : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.DataObjectBase {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public override Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address_room")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationCarParkingSpace AddressRoom {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
        public class ParamsCarParkingSpaceObject {

            [System.Xml.Serialization.XmlElementAttribute("car_parking_space_record")]
            public System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ParamsCarParkingSpaceObjectRecord> CarParkingSpaceRecordList {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ParamsCarParkingSpaceObjectRecord {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectCadNumber Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.Area Params {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("location_in_build")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.LocationInBuild LocationInBuild {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class ConstructionRecord {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ParamsConstructionPurposeUses Params {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationConstruction AddressLocation {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("right_record")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RightRecordIndivid RightRecord {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("restrict_records")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RestrictRecordsIndivid RestrictRecords {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class DataObjectConstruction : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.DataObjectBase {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public override Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationConstruction AddressLocation {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class ParamsConstructionAll {
            
            [System.Xml.Serialization.XmlElementAttribute("base_parameters")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TBaseParametrsV02.BaseParameters BaseParameters {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("floors")]
            public string Floors {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("underground_floors")]
            public string UndergroundFloors {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("purpose")]
            public string Purpose {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("name")]
            public string Name {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("year_commisioning")]
            public string YearCommisioning {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("year_built")]
            public string YearBuilt {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("permitted_uses")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.PermittedUses PermittedUses {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class ParamsConstructionPurpose {
            
            [System.Xml.Serialization.XmlElementAttribute("base_parameters")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TBaseParametrsV02.BaseParameters BaseParameters {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("purpose")]
            public string Purpose {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ParamsConstructionPurposeUses {
            
            [System.Xml.Serialization.XmlElementAttribute("base_parameters")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TBaseParametrsV02.BaseParameters BaseParameters {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("purpose")]
            public string Purpose {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("permitted_uses")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.PermittedUses PermittedUses {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
        public class ObjectUnderConstructionRecord {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ParamsConstructionPurpose Params {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationConstruction AddressLocation {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("right_record")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RightRecordIndivid RightRecord {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("restrict_records")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RestrictRecordsIndividNoPart RestrictRecords {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class ParamsUnderConstructionDegree {
            
            [System.Xml.Serialization.XmlElementAttribute("base_parameters")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TBaseParametrsV02.BaseParameters BaseParameters {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("degree_readiness")]
            public string DegreeReadiness {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("purpose")]
            public string Purpose {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class PropertyComplexRecord {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ParamsPurpose Params {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationPropertyComplex Address {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("right_record")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RightRecordIndivid RightRecord {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("restrict_records")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RestrictRecordsIndividNoPart RestrictRecords {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class DataObjectPropertyComplex : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.DataObjectBase {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public override Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationPropertyComplex AddressLocation {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class PropertyComplexRecordParams : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.ExtractV02Smev.BaseObjectRecordBaseParams<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CadLinksComplex> {
            
            [System.Xml.Serialization.XmlElementAttribute("record_info")]
            public override Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RecordInfo RecordInfo {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectCommonData Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("cad_links")]
            public override Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CadLinksComplex CadLinks {
                get {return base.CadLinks;}
                set {base.CadLinks = value;}
            }
            
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ParamsComplex Params {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationPropertyComplex Address {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("cost_info")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CostInfo CostInfo {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlIgnore]
            public override Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.Cost Cost {
                get {
                    return GetCost(this.CostInfo);
            }
                set {
                    this.CostInfo = SetCostInfo(this.CostInfo, value);
            }
            }

            private static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.Cost GetCost(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CostInfo costInfo)
            {
                if (costInfo?.Cost == null) return null;

                return new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.Cost {
                    Value = costInfo.Cost.CostVal
                };
            }

            private Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CostInfo SetCostInfo(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CostInfo costInfo, Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.Cost cost)
            {
                if (cost == null) return null;

                if (costInfo == null) costInfo = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CostInfo();
                if (costInfo.Cost == null) costInfo.Cost = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CostValue();
                costInfo.Cost.CostVal = cost.Value;
                return costInfo;
            }

            [System.Xml.Serialization.XmlElementAttribute("special_notes")]
            public override string SpecialNotes {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class UnifiedRealEstateComplexRecord {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("params")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ParamsPurpose Params {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationConstruction AddressLocation {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("right_record")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RightRecordIndivid RightRecord {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("restrict_records")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RestrictRecordsIndividNoPart RestrictRecords {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ParamsComplex {
            
            [System.Xml.Serialization.XmlElementAttribute("purpose")]
            public string Purpose {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("name")]
            public string Name {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ParamsPurpose {
            
            [System.Xml.Serialization.XmlElementAttribute("purpose")]
            public string Purpose {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class BaseDataRightRestrictIndivid {

            [System.Xml.Serialization.XmlArrayItemAttribute("land_record", IsNullable=false)]
            [System.Xml.Serialization.XmlArrayAttribute("land_records")]
            public System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.LandRecord> LandRecords {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlArrayItemAttribute("room_record", IsNullable=false)]
            [System.Xml.Serialization.XmlArrayAttribute("room_records")]
            public System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RoomRecord> RoomRecords {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlArrayItemAttribute("car_parking_space_record", IsNullable=false)]
            [System.Xml.Serialization.XmlArrayAttribute("car_parking_space_records")]
            public System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CarParkingSpaceRecord> CarParkingSpaceRecords {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlArrayItemAttribute("property_complex_record", IsNullable=false)]
            [System.Xml.Serialization.XmlArrayAttribute("property_complex_records")]
            public System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.PropertyComplexRecord> PropertyComplexRecords {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlArrayItemAttribute("unified_real_estate_complex_record", IsNullable=false)]
            [System.Xml.Serialization.XmlArrayAttribute("unified_real_estate_complex_records")]
            public System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.UnifiedRealEstateComplexRecord> UnifiedRealEstateComplexRecords {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlArrayItemAttribute("object_under_construction_record", IsNullable=false)]
            [System.Xml.Serialization.XmlArrayAttribute("object_under_construction_records")]
            public System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectUnderConstructionRecord> ObjectUnderConstructionRecords {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlArrayItemAttribute("build_record", IsNullable=false)]
            [System.Xml.Serialization.XmlArrayAttribute("build_records")]
            public System.Collections.Generic.List<BuildRecord> BuildRecords {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlArrayItemAttribute("construction_record", IsNullable=false)]
            [System.Xml.Serialization.XmlArrayAttribute("construction_records")]
            public System.Collections.Generic.List<ConstructionRecord> ConstructionRecords {
                get;
                set;
            }
        }
        
        public abstract class DataObjectBase : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.IDataObject {
            
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public abstract Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class DataObject : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.DataObjectBase {
            
            [System.Xml.Serialization.XmlElementAttribute("object")]
            public override Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.ObjectType Object {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("address_location")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TAddressAllV02.AddressLocationText AddressLocation {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class BaseData {

            [System.Xml.Serialization.XmlElementAttribute("build_record", typeof(DataObjectBuild))]
            [System.Xml.Serialization.XmlElementAttribute("car_parking_space_record", typeof(DataObjectCarParkingSpace))]
            [System.Xml.Serialization.XmlElementAttribute("construction_record", typeof(DataObjectConstruction))]
            [System.Xml.Serialization.XmlElementAttribute("land_record", typeof(DataObjectLand))]
            [System.Xml.Serialization.XmlElementAttribute("object_under_construction_record", typeof(DataObjectConstruction))]
            [System.Xml.Serialization.XmlElementAttribute("property_complex_record", typeof(DataObjectPropertyComplex))]
            [System.Xml.Serialization.XmlElementAttribute("room_record", typeof(DataObjectRoom))]
            [System.Xml.Serialization.XmlElementAttribute("unified_real_estate_complex_record", typeof(DataObjectConstruction))]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("DataType")]
            public DataObjectBase Data {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.BaseDataDataType DataType {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class BaseDataNotice {

            [System.Xml.Serialization.XmlElementAttribute("build_record", typeof(DataObject))]
            [System.Xml.Serialization.XmlElementAttribute("car_parking_space_record", typeof(DataObject))]
            [System.Xml.Serialization.XmlElementAttribute("construction_record", typeof(DataObject))]
            [System.Xml.Serialization.XmlElementAttribute("land_record", typeof(DataObject))]
            [System.Xml.Serialization.XmlElementAttribute("object_under_construction_record", typeof(DataObject))]
            [System.Xml.Serialization.XmlElementAttribute("property_complex_record", typeof(DataObject))]
            [System.Xml.Serialization.XmlElementAttribute("room_record", typeof(DataObject))]
            [System.Xml.Serialization.XmlElementAttribute("unified_real_estate_complex_record", typeof(DataObject))]
            [System.Xml.Serialization.XmlChoiceIdentifierAttribute("DataType")]
            public DataObject Data {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.BaseDataNoticeType DataType {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ObjectType {
            
            [System.Xml.Serialization.XmlElementAttribute("common_data")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CommonDataType CommonData {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public class ObjectSubType {
            
            [System.Xml.Serialization.XmlElementAttribute("common_data")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CommonDataType CommonData {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("subtype")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02.Dict Subtype {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ObjectCadNumber {
            
            [System.Xml.Serialization.XmlElementAttribute("common_data")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCadNumberV02.CadNumber CommonData {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ObjectCommonData : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.IObjectCommonData {
            
            [System.Xml.Serialization.XmlElementAttribute("common_data")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.CommonData CommonData {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class CommonDataType : ICommonData {
            
            [System.Xml.Serialization.XmlElementAttribute("type")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02.Dict Type {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("cad_number")]
            public string CadNumber {
                get;
                set;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class CommonData : ICommonData {
            
            [System.Xml.Serialization.XmlElementAttribute("cad_number")]
            public string CadNumber {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("quarter_cad_number")]
            public string QuarterCadNumber {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("type")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02.Dict Type {
                get;
                set;
            }
        }
        
        [System.SerializableAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
        public partial class CommonDataAll : ICommonData {
            
            [System.Xml.Serialization.XmlElementAttribute("cad_number")]
            public string CadNumber {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("type")]
            public Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02.Dict Type {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("quarter_cad_number")]
            public string QuarterCadNumber {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("temporary_info")]
            public bool TemporaryInfo {
                get;
                set;
            }
            
            [System.Xml.Serialization.XmlElementAttribute("previously_posted")]
            public bool PreviouslyPosted {
                get;
                set;
            }
        }
    }
}

#pragma warning restore 1591
