using System;
using System.Xml.Serialization;

using Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU
{

    public class MvdGismuExportStayingPlaceRegistration_v1_2_0
    {
        public const string NAMESPACE = "urn://mvd/gismu/export-staying-place-registration/1.2.0";

        public static string XSD
        {
            get
            {
                return AssemblyResources.GetResourceUri("Resources/XSD/Smev3/MVD/GISMU/export-staying-place-registration-1.2.0.xsd");
            }
        }

        [System.Xml.Serialization.XmlRootAttribute("stayingPlaceRegistrationRequest", Namespace = "urn://mvd/gismu/export-staying-place-registration/1.2.0", IsNullable = false)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://mvd/gismu/export-staying-place-registration/1.2.0", TypeName = "stayingPlaceRegistrationRequest")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class StayingPlaceRegistrationRequest : MvdGismuRegistrationCommons_v1_2_0.RegistrationRequest
        {
            public StayingPlaceRegistrationRequest()
            {
                Namespaces.Add("tns", MvdGismuExportStayingPlaceRegistration_v1_2_0.NAMESPACE);
            }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://mvd/gismu/export-staying-place-registration/1.2.0", TypeName = "stayingPlaceRegistrationResponse")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlRootAttribute("stayingPlaceRegistrationResponse", Namespace = "urn://mvd/gismu/export-staying-place-registration/1.2.0", IsNullable = false)]
        public class StayingPlaceRegistrationResponse : MvdGismuExportPlaceRegistration.PlaceRegistrationResponse
        {
            [XmlElement("personInfo")]
            public override MvdGismuRegistrationCommons_v1_2_0.PersonInfo PersonInfo { get; set; }

            [XmlElement("document")]
            public override MvdGismuRegistrationCommons_v1_2_0.DocumentInfo Document { get; set; }

            [XmlElement("regAddressType")]
            public override string RegAddressType { get; set; }

            [XmlElement("notFoundRegistration", typeof(MvdGismuRegistrationCommons_v1_2_0.NotFoundRegistration))]
            [XmlElement("regAddressItem", typeof(RegAddressItem))]
            public override System.Collections.Generic.List<object> Items { get; set; }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://mvd/gismu/export-staying-place-registration/1.2.0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class RegAddressItem : MvdGismuRegistrationCommons_v1_2_0.RegAddressItem
        {
            [XmlAttribute("fromDt")]
            public override string FromDtValue { get; set; }

            [XmlAttribute("toDt")]
            public override string ToDtValue { get; set; }
            
            [XmlAttribute("adressGUID")]
            public override string AdressGUID { get; set; }

            [XmlAttribute("fullAddress")]
            public override string FullAddress { get; set; }
        }
    }
}
