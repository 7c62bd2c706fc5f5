using Allabex.SMEV.XML.Data.XML.Smev3.SmevSupplementaryCommons_v1_0_1;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU_ESFL.commons;

/// <summary>
/// Общие типы сервисов ЕСФЛ МВД (паспорт по данным о лице): запрос по документу или по данным лица,
/// сведения о лице с паспортами, отказ.
/// </summary>
public class EsflCommonTypes_v1_0_0
{
    public const string NAMESPACE = "urn://mvd/gismu/esfl/commons/1.0.0";

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class PassportRequestType
    {
        [XmlElement("PassportRF")]
        public PassportRFType PassportRF { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class PersonDataRequestType
    {
        [XmlElement("PersonData")]
        public PersonDataType PersonData { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class PersonDataType
    {
        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime BirthDate { get; set; }

        public string SNILS { get; set; }

        public string INN { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class PersonPassportFull
    {
        public string PersonID { get; set; }

        [XmlElement("PassportFull")]
        public List<PassportFull> PassportFull { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class PassportFull
    {
        public PersonDataDoc PersonDataDoc { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class PersonDataDoc
    {
        public PersonDataType PersonData { get; set; }

        public Document Document { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class Document
    {
        [XmlElement("PassportRF", typeof(PassportRF))]
        public object Doc { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class PassportRF
    {
        [XmlElement("PassportRF")]
        public PassportRFType PassportRF1 { get; set; }

        public string IssuerIndex { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = NAMESPACE)]
    public class RejectionType
    {
        public RejectionReasonCode Code { get; set; }

        public string Description { get; set; }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [XmlType(Namespace = NAMESPACE)]
    public enum RejectionReasonCode
    {
        ACCESS_DENIED,

        NO_DATA,

        UNKNOWN_REQUEST_DESCRIPTION,

        FAILURE,
    }
}
