using static Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU_ESFL.commons.EsflCommonTypes_v1_0_0;
using Allabex.SMEV.XML.XML;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU_ESFL;

public class MvdGismuEsflPassportFullByPersonDoc_v1_0_0
{
    public static string XSD => AssemblyResources.GetResourceUri(
        "Resources/XSD/Smev3/MVD/GISMU_ESFL/passport-full-by-person-doc-root-1.0.0.xsd");

    public const string NAMESPACE = "urn://mvd/gismu/esfl/passport-full-by-person-doc-root/1.0.0";

    public static readonly string XSL = AssemblyResources.GetResourceUri(
        "Resources/XSL/Smev3/MVD/GISMU_ESFL/MvdGismuEsflPassportFullByPersonDoc_v1_0_0.xsl");

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, TypeName = "PassportFullByPersonDocRequest", Namespace = NAMESPACE)]
    [XmlRoot("PassportFullByPersonDocRequest", Namespace = NAMESPACE, IsNullable = false)]
    public class PassportFullByPersonDocRequest : Xml
    {
        public PassportFullByPersonDocRequest()
        {
            Namespaces.Add("tns", NAMESPACE);
        }

        [XmlElement("Document", typeof(PassportRequestType))]
        [XmlElement("PersonDataRequest", typeof(PersonDataRequestType))]
        public object Request { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    [XmlRoot(Namespace = NAMESPACE, IsNullable = false)]
    public class PassportFullByPersonDocResponse
    {
        [XmlElement("Persons", typeof(PassportFullByPersonDocResponsePersons))]
        [XmlElement("Rejection", typeof(RejectionType))]
        public object Response { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = NAMESPACE)]
    public class PassportFullByPersonDocResponsePersons
    {
        [XmlElement("PersonPassportFull")]
        public List<PersonPassportFull> PersonPassportFull { get; set; }
    }
}
