/*
 * Declares identifiers that key calculation and summary outcomes. Equality decides whether two
 * requests refer to the same outcome: the summary identifier compares four chosen fields, and the
 * operation-type edit identifier adds its object code and link to the base comparison. Two
 * identifiers carry an import identifier that is kept out of XML serialization, and both return
 * empty attribute dictionaries.
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
    [Serializable]
    public class SvodIdentifier : DocumentListIdentifier
    {
        public bool IsUpdate { get; set; }
        public bool IsError { get; set; }
        public object[] ReportPrint { get; set; }
        public string CodeReportForm { get; set; }
        public string PrintReportEntity;
        public string LinkOrganization { get; set; }
        public List<int> LinkRemoteDbList { get; set; }
        public override bool Equals(IOutcomeIdentifier other)
        {
            var id = other as SvodIdentifier;
            if (id == null)
            {
                return false;
            }
            // Only IsUpdate, CodeReportForm, ObjectCode and LinkOrganization take part. Two
            // identifiers that differ only in IsError, ReportPrint, PrintReportEntity or
            // LinkRemoteDbList are equal. Any other type, or null, gives false.
            return IsUpdate == id.IsUpdate && CodeReportForm == id.CodeReportForm && ObjectCode == id.ObjectCode && LinkOrganization == id.LinkOrganization;
        }
    }
    [Serializable]
    public class SvodProcessingDataIdentifier : OutcomeIdentifier
    {
        /// <summary>
        /// XmlIgnore keeps this interface-typed field out of XML serialization, so it is empty
        /// after an XML round trip.
        /// </summary>
        [XmlIgnore]
        public IOutcomeIdentifier ImportIdentifier;

        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            return new ObjectAttributeDictionary();
        }
    }
    [Serializable]
    [Mergable]
    public class SvodShowExportProtocolIdentifier : OutcomeIdentifier
    {
        [XmlIgnore]
        public IOutcomeIdentifier ImportIdentifier;

        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            return new ObjectAttributeDictionary();
        }
    }

    [Serializable]
    public class TypeOperEditIdentifier : DocumentIdentifier
    {
        /// <summary>
        /// Код объекта
        /// </summary>
        public string ObjCode { get; set; }
        /// <summary>
        /// Ссылка на строки ВР Детализации
        /// </summary>
        public int Link { get; set; }

        public override bool Equals(IOutcomeIdentifier other)
        {
            return other is TypeOperEditIdentifier && base.Equals(other) && ObjCode == ((TypeOperEditIdentifier)other).ObjCode && Link == ((TypeOperEditIdentifier)other).Link;
        }

        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dictionary = new ObjectAttributeDictionary();
            // The attribute set names the edit kind under ID and passes Link; ObjCode is not
            // included.
            dictionary.Add("ID", "TYPE_OPER_EDIT");
            dictionary.Add("LINK", Link);
            return dictionary;
        }
    }
}
