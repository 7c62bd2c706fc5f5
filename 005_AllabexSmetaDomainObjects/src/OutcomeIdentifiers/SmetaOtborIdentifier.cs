/*
 * Document-edit identifier with link, mode and user properties, table-name constants, equality
 * over three of its properties and an attribute dictionary built from the inherited Link.
 */
using System;
using Allabex.Core.Identifiers;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
    [Serializable]
    public class SmetaOtborIdentifier: DocumentEditIdentifier
    {
        public const string TABLE_VARIANT = "VARIANT";
        public const string TABLE_OTBOR = "OTBOR";
        public const string TABLE_RECORD = "RECORD";
        public const string TABLE_FIELDS_NASTR = "FIELDS_NASTR";

        public Int32 OborotVedLink { get; set; }
        public Int32 LastLinkOtbor { get; set; }
        public string ModeDg { get; set; }
        public Int32 UserOtbor { get; set; }
        public int ValueCb { get; set; }
        public Int32 UserOtborOld { get; set; }

        /// <summary>
        /// Инструкция для автоматического запуска макросов.
        /// </summary>
        public string StartMacrosMode { get; set; }

        /// <summary>
        /// Дополнительный параметр печати.
        /// </summary>
        public string ObjPrint{ get; set; }
        /// <summary>
        /// Код вида.
        /// </summary>
        public string ViewCode { get; set; }

        /// <summary>
        /// Связь отбора.
        /// </summary>
        public Int32 AccOtborLink { get; set; }

        /// <summary>
        /// Only UserOtborOld, OborotVedLink and ModeDg are compared and base equality is not
        /// called, so two instances that differ in Link, UserOtbor, ViewCode or any other property
        /// still count as equal when these three match. ModeDg uses string ==, which compares by
        /// value and treats two nulls as equal.
        /// </summary>
        public override bool Equals(IOutcomeIdentifier other)
        {
            var otherTtem = other as SmetaOtborIdentifier;
            if (otherTtem == null)
            {
                return false;
            }

            return UserOtborOld == otherTtem.UserOtborOld
                && OborotVedLink == otherTtem.OborotVedLink
                && ModeDg == otherTtem.ModeDg;
        }

        /// <summary>
        /// Emits the fixed ID "ID_SMETA_OTBOR" together with the inherited Link, which Equals does
        /// not compare.
        /// </summary>
        public override Core.Identifiers.ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dict = new Core.Identifiers.ObjectAttributeDictionary();
            dict.Add("ID", "ID_SMETA_OTBOR");
            dict.Add("LINK", Link);
            return dict;
        }
    }
}
