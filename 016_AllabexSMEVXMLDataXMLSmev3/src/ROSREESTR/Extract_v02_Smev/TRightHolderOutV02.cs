/*
 * Maps the right_holders list of an extract as nested choices. Each RightHolderOut keeps in Item
 * one object whose class fixes its element name, and LegalEntityOut and AnotherRight open a second
 * choice the same way. Partnership participants reuse LegalEntityOut, so Entity choices can recur
 * inside an another_type partnership. Public formations and other subjects come from
 * TPublicFormationsV02 and TOtherSubjectV02. Callers read results with type checks on each Item,
 * where null means the element was absent or is not one the attributes list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Right holders of the extract schemas (missing from the generated set).
    /// </summary>
    public class TRightHolderOutV02
    {
        [Serializable]
        public class RightHoldersOut
        {
            /// <summary>
            /// Repeated right_holder children are read in document order straight into this list.
            /// There is no wrapper element, unlike partnership_participants below.
            /// </summary>
            [XmlElement("right_holder")]
            public List<RightHolderOut> RightHolder { get; set; }
        }

        /// <summary>
        /// One right holder: Item is the element of the holder's kind.
        /// </summary>
        [Serializable]
        public class RightHolderOut
        {
            /// <summary>
            /// On write, the element name follows Item's runtime class: for example, an
            /// IndividualOut becomes an individual element and a PublicFormations becomes
            /// public_formation.
            /// </summary>
            [XmlElement("another", typeof(AnotherRight))]
            [XmlElement("individual", typeof(IndividualOut))]
            [XmlElement("legal_entity", typeof(LegalEntityOut))]
            [XmlElement("public_formation", typeof(TPublicFormationsV02.PublicFormations))]
            [XmlElement("public_servitude", typeof(PublicServitude))]
            [XmlElement("undefined", typeof(RightHolderOutUndefined))]
            public object Item { get; set; }
        }

        [Serializable]
        public class IndividualOut
        {
            /// <summary>
            /// The three name parts are separate strings, and each stays null when its element is
            /// absent, so code that joins them must skip nulls.
            /// </summary>
            [XmlElement("surname")]
            public string Surname { get; set; }

            [XmlElement("name")]
            public string Name { get; set; }

            [XmlElement("patronymic")]
            public string Patronymic { get; set; }
        }

        [Serializable]
        public class LegalEntityOut
        {
            /// <summary>
            /// LegalEntityOut only wraps this Entity; the entity kind is decided one level down, in
            /// Entity.Item.
            /// </summary>
            [XmlElement("entity")]
            public Entity Entity { get; set; }
        }

        [Serializable]
        public class Entity
        {
            /// <summary>
            /// Element names are matched verbatim, so govement_entity must keep this spelling for
            /// those entries to be read. The other two kinds carry only a name.
            /// </summary>
            [XmlElement("govement_entity", typeof(GovementEntity))]
            [XmlElement("not_resident", typeof(NotResidentOut))]
            [XmlElement("resident", typeof(ResidentOut))]
            public object Item { get; set; }
        }

        [Serializable]
        public class GovementEntity
        {
            [XmlElement("full_name")]
            public string FullName { get; set; }
        }

        [Serializable]
        public class NotResidentOut
        {
            [XmlElement("name")]
            public string Name { get; set; }
        }

        [Serializable]
        public class ResidentOut
        {
            [XmlElement("name")]
            public string Name { get; set; }
        }

        [Serializable]
        public class PublicServitude
        {
            [XmlElement("public")]
            public string Public { get; set; }
        }

        [Serializable]
        public class RightHolderOutUndefined
        {
            /// <summary>
            /// XmlText takes the element's character content, so an undefined element with the text
            /// "abc" gives Undefined = "abc".
            /// </summary>
            [XmlText]
            public string Undefined { get; set; }
        }

        [Serializable]
        public class AnotherRight
        {
            [XmlElement("another_type")]
            public AnotherType AnotherType { get; set; }
        }

        /// <summary>
        /// The kind of another right subject: Item is the element of that kind.
        /// </summary>
        [Serializable]
        public class AnotherType
        {
            /// <summary>
            /// Holds one of eight kinds, chosen the same way as RightHolderOut.Item; other_subject
            /// reuses TOtherSubjectV02.OtherSubject.
            /// </summary>
            [XmlElement("aparthouse_owners", typeof(AparthouseOwners))]
            [XmlElement("bonds_holders", typeof(BondsHoldersOut))]
            [XmlElement("certificates_holders", typeof(CertificatesHoldersOut))]
            [XmlElement("equity_participants_info", typeof(AnotherTypeRightEquityParticipantsInfo))]
            [XmlElement("investment_unit_owner", typeof(InvestmentUnitOwnerOut))]
            [XmlElement("not_equity_participants_info", typeof(AnotherTypeRightNotEquityParticipantsInfo))]
            [XmlElement("other_subject", typeof(TOtherSubjectV02.OtherSubject))]
            [XmlElement("partnership", typeof(Partnership))]
            public object Item { get; set; }
        }

        [Serializable]
        public class AparthouseOwners
        {
            [XmlElement("aparthouse_owners_name")]
            public string AparthouseOwnersName { get; set; }
        }

        [Serializable]
        public class BondsHoldersOut
        {
            [XmlElement("bonds_number")]
            public string BondsNumber { get; set; }
        }

        [Serializable]
        public class CertificatesHoldersOut
        {
            [XmlElement("certificate_name")]
            public string CertificateName { get; set; }
        }

        [Serializable]
        public class AnotherTypeRightEquityParticipantsInfo
        {
            [XmlElement("equity_participants")]
            public string EquityParticipants { get; set; }
        }

        [Serializable]
        public class InvestmentUnitOwnerOut
        {
            [XmlElement("investment_unit_name")]
            public string InvestmentUnitName { get; set; }
        }

        [Serializable]
        public class AnotherTypeRightNotEquityParticipantsInfo
        {
            [XmlElement("not_equity_participants")]
            public string NotEquityParticipants { get; set; }
        }

        [Serializable]
        public class Partnership
        {
            /// <summary>
            /// Unlike right_holder, these items sit inside a partnership_participants wrapper, each
            /// as a partnership_participant element.
            /// </summary>
            [XmlArray("partnership_participants")]
            [XmlArrayItem("partnership_participant")]
            public List<PartnershipParticipant> PartnershipParticipants { get; set; }
        }

        [Serializable]
        public class PartnershipParticipant
        {
            /// <summary>
            /// Each participant reuses LegalEntityOut, so its Entity.Item is again one of the three
            /// entity kinds.
            /// </summary>
            [XmlElement("legal_entity")]
            public LegalEntityOut LegalEntity { get; set; }
        }
    }
}
