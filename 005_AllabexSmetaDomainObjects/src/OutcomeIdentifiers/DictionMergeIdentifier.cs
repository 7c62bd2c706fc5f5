/*
 * Identifies a dictionary merge document by its Link and ObjectCode and names the tables the merge
 * data uses. Equality requires the same type and matching values of both properties, while the
 * attribute dictionary carries only Link.
 */
using System;
using Allabex.Core.Identifiers;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.Utils;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
	/// <summary>
	/// Идентификатор объекта слияния словарных статей
	/// </summary>
	[Serializable]
	public class DictionMergeIdentifier : DocumentIdentifier
	{
        /// <summary>
        /// TABLE_LEFT and TABLE_RIGHT name the two sides of the merge data, and TABLE_HEAD is the
        /// name LoadOutcomeAsync gives the first table.
        /// </summary>
        public const string TABLE_LEFT = "TABLE_LEFT";
        public const string TABLE_RIGHT = "TABLE_RIGHT";
        public const string TABLE_HEAD = "HEAD";
        /// <summary>
        /// Линк для создания синхронной связи
        /// </summary>
        public int Link { get; set; }

        public override bool Equals(IOutcomeIdentifier other)
		{
			// Two identifiers with the same Link but different ObjectCode are not equal, and any
			// other identifier type returns false.
			return (other is DictionMergeIdentifier && Link == ((DictionMergeIdentifier)other).Link && this.ObjectCode == ((DictionMergeIdentifier)other).ObjectCode);
		}

		public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
		{
			var dict = new ObjectAttributeDictionary();
			// ID is always the fixed text ID_DICT_MERGE, so only LINK differs between instances.
			dict.Add("ID", "ID_DICT_MERGE");
			dict.Add("LINK", this.Link);
			return dict;
		}
	}
}
