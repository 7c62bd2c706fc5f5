using System;
using System.Xml.Serialization;

namespace Allabex.SMEV.XML.Data.XML.Smev3.SmevSupplementaryCommons_v1_0_1
{
    /// <summary>
    /// Namespace of the SMEV supplementary commons 1.0.1.
    /// </summary>
    public static class SmevSupplementaryCommons
    {
        public const string NAMESPACE = "urn://x-artefacts-smev-gov-ru/supplementary/commons/1.0.1";
    }

    /// <summary>
    /// Пол.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = SmevSupplementaryCommons.NAMESPACE)]
    public enum GenderType
    {
        Male,
        Female
    }

    /// <summary>
    /// ФИО физического лица (the elements FamilyName, FirstName, Patronymic of the commons).
    /// </summary>
    public interface IPhysicalPersonQualifiedName
    {
        string FamilyName { get; set; }

        string FirstName { get; set; }

        string Patronymic { get; set; }
    }

    /// <summary>
    /// Паспорт гражданина РФ.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = SmevSupplementaryCommons.NAMESPACE)]
    public class PassportRFType
    {
        public string Series { get; set; }

        public string Number { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime IssueDate { get; set; }

        public string Issuer { get; set; }
    }
}
