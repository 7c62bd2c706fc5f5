using System;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// The automatic value of the column <see cref="DictionColOrder"/> of a universal dictionary
    /// (<see cref="DictionLink"/>) for its row <see cref="UniDictItemLink"/>, as of <see cref="Date"/>.
    /// </summary>
    public class UniDictColumnAutoValueIdentifier : IOutcomeIdentifier
    {
        public int DictionLink { get; set; }

        public int DictionColOrder { get; set; }

        public int UniDictItemLink { get; set; }

        public DateTime? Date { get; set; }
    }
}
