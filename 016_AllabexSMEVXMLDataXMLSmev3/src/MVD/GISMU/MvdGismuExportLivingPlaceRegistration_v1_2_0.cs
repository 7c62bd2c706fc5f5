using System;
using System.Xml.Serialization;

using Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU
{

    public class MvdGismuExportLivingPlaceRegistration_v1_2_0
    {
        public const string NAMESPACE = "urn://mvd/gismu/export-living-place-registration/1.2.0";

        public static string XSD
        {
            get
            {
                return AssemblyResources.GetResourceUri("Resources/XSD/Smev3/MVD/GISMU/export-living-place-registration-1.2.0.xsd");
            }
        }

        [System.Xml.Serialization.XmlRootAttribute("livingPlaceRegistrationRequest", Namespace = "urn://mvd/gismu/export-living-place-registration/1.2.0", IsNullable = false)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://mvd/gismu/export-living-place-registration/1.2.0", TypeName = "livingPlaceRegistrationRequest")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public class LivingPlaceRegistrationRequest : MvdGismuRegistrationCommons_v1_2_0.RegistrationRequest
        {
            public LivingPlaceRegistrationRequest()
            {
                Namespaces.Add("tns", MvdGismuExportLivingPlaceRegistration_v1_2_0.NAMESPACE);
            }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://mvd/gismu/export-living-place-registration/1.2.0", TypeName = "livingPlaceRegistrationResponse")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        [System.Xml.Serialization.XmlRootAttribute("livingPlaceRegistrationResponse", Namespace = "urn://mvd/gismu/export-living-place-registration/1.2.0", IsNullable = false)]
        public class LivingPlaceRegistrationResponse : MvdGismuExportPlaceRegistration.PlaceRegistrationResponse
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
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn://mvd/gismu/export-living-place-registration/1.2.0")]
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
