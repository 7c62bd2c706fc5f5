using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The choice of the rows of a sidewall (a universal dictionary) for a selection: the dictionaries read for it, by their
    /// links (<see cref="Dictionaries"/>). It keeps nothing of its own, so a save writes nothing.
    /// </summary>
    public class SidewallSelectionModel : BaseModel, ISimpleModel
    {
        public SidewallSelectionModel(BaseModelDeps baseModelDeps)
            : base(baseModelDeps)
        {
        }

        /// <summary>The rows of the dictionaries read, by the dictionary's link.</summary>
        public Dictionary<int, DataTable> Dictionaries { get; } = new Dictionary<int, DataTable>();

        /// <summary>Nothing is written: the choice is handed to the selection that asked for it.</summary>
        public ISaveResult Save(object saveParameters)
        {
            return new Allabex.Core.DomainObjects.SaveResult(false);
        }
    }
}
