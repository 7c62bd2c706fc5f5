namespace Allabex.SMEV.XML.Data.XML.Smev3.PFR.EcpSmevSupplementaryCommons_v1_0_9;

/// <summary>
/// Общие типы СМЭВ (supplementary commons 1.0.9 ЕЦП НСУД): документы, удостоверяющие личность, пол,
/// особая дата рождения, коды ошибок ответа.
/// </summary>
public static class EcpSmevSupplementaryCommons
{
    public const string NAMESPACE = "urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9";
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class PassportRFType
{
    /// <remarks/>
    public string Series { get; set; }

    /// <remarks/>
    public string Number { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime IssueDate { get; set; }

    /// <remarks/>
    public string Issuer { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class SovietPassportType
{
    /// <remarks/>
    public string Series { get; set; }

    /// <remarks/>
    public string Number { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime IssueDate { get; set; }

    /// <remarks/>
    public string Issuer { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class InternationalPassportRFType
{
    /// <remarks/>
    public string Series { get; set; }

    /// <remarks/>
    public string Number { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime IssueDate { get; set; }

    /// <remarks/>
    public string Issuer { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class MilitaryPassportDocumentType
{
    /// <remarks/>
    public string Series { get; set; }

    /// <remarks/>
    public string Number { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime IssueDate { get; set; }

    /// <remarks/>
    public string Issuer { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class SailorPassportDocumentType
{
    /// <remarks/>
    public string Series { get; set; }

    /// <remarks/>
    public string Number { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime IssueDate { get; set; }

    /// <remarks/>
    public string Issuer { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class DrivingLicenseRFType
{
    /// <remarks/>
    public string Series { get; set; }

    /// <remarks/>
    public string Number { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime IssueDate { get; set; }

    /// <remarks/>
    public string Issuer { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class BirthCertType
{
    /// <remarks/>
    public string Series { get; set; }

    /// <remarks/>
    public string Number { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime IssueDate { get; set; }

    /// <remarks/>
    public string Issuer { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class NotRestrictedDocumentType
{
    /// <remarks/>
    public string Series { get; set; }

    /// <remarks/>
    public string Number { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime IssueDate { get; set; }

    /// <remarks/>
    public string Issuer { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class IdentificationDocumentType
{
    /// <remarks/>
    public string Type { get; set; }

    /// <remarks/>
    public NotRestrictedDocumentType Document { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public partial class SpecialBirthDateType
{
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
    public string Year { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="gMonth")]
    public string Month { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="gDay")]
    public string Day { get; set; }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public enum GenderType
{
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("Male")]
    Мужской,

    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("Female")]
    Женский,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn://ecp-nsud-ru/x-artefacts-smev-gov-ru/supplementary/commons/1.0.9")]
public enum Error
{
    /// <remarks/>
    NO_DATA,

    /// <remarks/>
    MULTIPLE_DATA,

    /// <remarks/>
    INCORRECT_DATA,
}
