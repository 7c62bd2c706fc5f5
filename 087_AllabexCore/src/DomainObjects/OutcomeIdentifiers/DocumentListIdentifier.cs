using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Names the document list to load.
    /// </summary>
    [Serializable]
    public class DocumentListIdentifier : IOutcomeIdentifier
    {
        public DocumentListIdentifier()
        {
        }

        /// <summary>
        /// The list of the object.
        /// </summary>
        public DocumentListIdentifier(string objectCode)
        {
            ObjectCode = objectCode;
        }

        /// <summary>
        /// Code of the object whose records the list shows.
        /// </summary>
        public string ObjectCode { get; set; }

        /// <summary>
        /// Code of the list form of the object.
        /// </summary>
        public string ListCode { get; set; }

        /// <summary>
        /// Columns, filter, sort and mode of the load.
        /// </summary>
        public DocumentListFilterData FilterData { get; set; } = new DocumentListFilterData();

        /// <summary>
        /// Column with the key of a tree node, and the column with the key of its parent.
        /// </summary>
        public string RelKey { get; set; }

        public string RelUp { get; set; }

        /// <summary>
        /// Text of a tree node, with the row's columns in braces ("{code} {name}"); empty shows the
        /// column <see cref="ShownColumnName"/>.
        /// </summary>
        public string Pattern { get; set; }

        /// <summary>
        /// Column with the image of a tree leaf, and the column shown as a node's text.
        /// </summary>
        public string LeafImageColumnName { get; set; }

        public string ShownColumnName { get; set; }

        /// <summary>
        /// Column that keeps the order in which records were marked.
        /// </summary>
        public string ColumnCheckedOrder { get; set; }

        /// <summary>
        /// Close codes of the records to load; null loads the whole list.
        /// </summary>
        public List<string> Links { get; set; }

        /// <summary>
        /// The same restriction as integer links.
        /// </summary>
        public List<int> IntLinks { get; set; }

        /// <summary>
        /// Pairs of object and close code of the records to load.
        /// </summary>
        public List<string[]> Values { get; set; }

        /// <summary>
        /// Table that holds the links when they are not passed in the identifier.
        /// </summary>
        public string TableLinks { get; set; }

        public bool UseSearchFilter { get; set; }

        /// <summary>
        /// Parameters of the list by name (e.g. "@cMode"), passed to its procedure.
        /// </summary>
        public Allabex.Core.Collections.SerializableStringDictionary ObjectParameters { get; set; }

        /// <summary>
        /// The user's variant of the list's report (its settings as XML), passed to its procedure.
        /// </summary>
        public string VariantXML { get; set; }

        /// <summary>
        /// Link of the variant (a navigator node's) the list is opened with.
        /// </summary>
        public string LinkVar { get; set; }

        /// <summary>
        /// Key of the row of the grid the list is opened from.
        /// </summary>
        public string GridKey { get; set; }

        public bool UseOrderedLinks { get; set; }

        /// <summary>
        /// Load from the database even when the cached state is current.
        /// </summary>
        public bool ForceUpdate { get; set; }

        /// <summary>
        /// The same list: same kind of identifier, object code and list code.
        /// </summary>
        public virtual bool Equals(IOutcomeIdentifier other)
        {
            return other is DocumentListIdentifier identifier && identifier.GetType() == GetType()
                   && string.Equals(ObjectCode, identifier.ObjectCode) && string.Equals(ListCode, identifier.ListCode);
        }
    }
}
