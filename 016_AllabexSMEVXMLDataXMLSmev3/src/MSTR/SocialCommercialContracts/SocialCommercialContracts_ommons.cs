/*
 * Defines the version-independent shape of the social commercial contract request and response
 * payloads. ResponseDataTypeBase keeps each field as an XmlIgnore member: abstract for simple
 * values, interface-typed storage for nested parts. Each versioned ResponseDataType overrides the
 * abstract members with XML element mappings and hides the interface-typed ones with
 * concrete-typed properties that cast this stored value. Code handling several schema versions can
 * then read payloads through IRequestDataType and IResponseDataType.
 */
using Allabex.SMEV.XML.XML;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#nullable disable

namespace Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts
{
    public class SocialCommercialContractsСommons
    {
        public abstract class ResponseDataTypeBase : Xml, IResponseDataType
        {
            /// <summary>
            /// XmlIgnore keeps the serializer from mapping these base members, so only the
            /// subclass's attributed members produce elements.
            /// </summary>
            [XmlIgnore]
            public abstract String ContractNumber { get; set; }

            [XmlIgnore]
            public abstract DateTime ContractDate { get; set; }

            [XmlIgnore]
            public abstract string MunicipalityName { get; set; }

            [XmlIgnore]
            public abstract string AuthorityName { get; set; }

            [XmlIgnore]
            public abstract String PremisesOwner { get; set; }

            /// <summary>
            /// Holds the value behind the subclass's concrete LessorDocument; assigning another
            /// ILessorDocumentType implementation here makes the subclass getter's cast throw
            /// InvalidCastException.
            /// </summary>
            [XmlIgnore]
            public ILessorDocumentType LessorDocument { get; set; }

            [XmlIgnore]
            public IFIOType Employer { get; set; }

            [XmlIgnore]
            public IPremisesDecisionType PremisesDecision { get; set; }

            /// <summary>
            /// The versioned overrides write each entry as a FamilyMember item inside the list
            /// element.
            /// </summary>
            [XmlIgnore]
            public abstract List<String> EmployerFamily { get; set; }

            [XmlIgnore]
            public abstract String HousingType { get; set; }

            [XmlIgnore]
            public abstract String HousingAddress { get; set; }

            [XmlIgnore]
            public abstract String HousingArea { get; set; }

            /// <summary>
            /// Kept as a string; the versioned overrides map it to an XSD integer element.
            /// </summary>
            [XmlIgnore]
            public abstract String RoomCount { get; set; }

            [XmlIgnore]
            public IAttachmentType Attachments { get; set; }
        }

        /// <summary>
        /// Exposes only these three request fields; the versioned request types add
        /// PremisesDecision, and the 1.0.2 one also adds AdditionalRegionCode.
        /// </summary>
        public interface IRequestDataType : IXml
        {
            public string RegionCode { get; set; }

            public string ContractNumber { get; set; }

            public DateTime ContractDate { get; set; }
        }

        public interface IResponseDataType : IXml
        {
            public String ContractNumber { get; set; }

            public DateTime ContractDate { get; set; }

            public string MunicipalityName { get; set; }

            public string AuthorityName { get; set; }

            public String PremisesOwner { get; set; }

            public ILessorDocumentType LessorDocument { get; set; }

            public IFIOType Employer { get; set; }

            public IPremisesDecisionType PremisesDecision { get; set; }

            public List<String> EmployerFamily { get; set; }

            public String HousingType { get; set; }

            public String HousingAddress { get; set; }

            public String HousingArea { get; set; }

            public String RoomCount { get; set; }

            public IAttachmentType Attachments { get; set; }
        }

        public interface IPremisesDecisionType
        {
            String DecisionNumber { get; set; }

            DateTime DecisionDate { get; set; }
        }

        public interface ILessorDocumentType
        {
            String DocumentName { get; set; }

            String Number { get; set; }

            DateTime Date { get; set; }
        }

        public interface IFIOType
        {
            String Surname { get; set; }

            String Name { get; set; }

            String MiddleName { get; set; }
        }

        public interface IAttachmentType
        {
            Boolean IsUnstructuredFormat { get; set; }

            Boolean IsZipPacked { get; set; }

            String CodeDocument { get; set; }

            String ZipName { get; set; }

            String FileName { get; set; }

            String FileMimeType { get; set; }
        }
    }
}
