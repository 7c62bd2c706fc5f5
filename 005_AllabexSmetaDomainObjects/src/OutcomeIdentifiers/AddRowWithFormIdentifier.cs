/*
 * Outcome identifier for a document edit that carries field lists, table and grid names and row
 * settings on top of the document values given to the base constructor.
 */
using Allabex.Core.Identifiers;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
    [System.SerializableAttribute()]
    public class AddRowWithFormIdentifier : DocumentEditIdentifier
    {
        public string FieldsChild { get; set; }
        public string FieldsParent { get; set; }
        public int ActiveRowIndex { get; set; }
        public string TableName { get; set; }
        public int EditRow { get; set; }
        public int SaveParent { get; set; }
        public int AskSave { get; set; }
        public string SourseGrid { get; set; }
        public string SourseGridParam { get; set; }
        public string ValueGridParam { get; set; }
        public string DestGrid { get; set; }

        public string FieldChildDop { get; set; }

        public string FieldParentDop { get; set; }

        public AddRowWithFormIdentifier(string documentCode, string documentLink) : base(documentCode, documentLink) 
        {
            
        }

        /// <summary>
        /// Equality compares only FieldsChild, FieldsParent, ActiveRowIndex, TableName, EditRow and
        /// SaveParent. Two instances that differ only in AskSave, the grid values, the Dop fields
        /// or the document values passed to the base constructor count as equal.
        /// </summary>
        public override bool Equals(IOutcomeIdentifier other)
        {
            if (!(other is AddRowWithFormIdentifier r))
                return false;

            return
                FieldsChild == r.FieldsChild &&
                FieldsParent == r.FieldsParent &&
                ActiveRowIndex == r.ActiveRowIndex &&
                TableName == r.TableName &&
                EditRow == r.EditRow &&
                SaveParent == r.SaveParent;
        }

        /// <summary>
        /// The dictionary holds only ID = ADD_ROW_WITH_FORM. Neither the id argument nor any
        /// property of this instance goes into it.
        /// </summary>
        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dict = new ObjectAttributeDictionary();

            dict.Add("ID", "ADD_ROW_WITH_FORM");
            return dict;
        }
    }
}
