/*
 * Identifies the outcome for editing one news item. The link alone serves as both the key and the
 * only exported attribute, so CopyOutcome does not affect identity.
 */
using Allabex.Core.Identifiers;
using System;
using System.Collections.Generic;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers.News
{
    /// <summary>
    /// Идентификатор выгрузки окна редактирования новости
    /// </summary>
    [Serializable]
    public class NewsEditIdentifier : OutcomeIdentifier2
    {
        /// <summary>Ссылка на новость</summary>
        public int NewsLink { get; set; }
        public bool CopyOutcome { get; set; }
        /// <summary>
        /// Only negative links count as new: -1 is new, while 0 is treated as an existing record.
        /// </summary>
        public override bool IsNewOutcome => NewsLink < 0;
        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dictionary = new ObjectAttributeDictionary();
            dictionary.Add("LINK", NewsLink);
            return dictionary;
        }

        public override List<object> GetKeyComponents()
        {
            return new List<object>
            {
                NewsLink
            };
        }
    }
}
