using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The choice of the rows of a sidewall for a selection (the screen of the second version). It keeps nothing of its own,
    /// so a save writes nothing.
    /// </summary>
    public class SidewallSelectionModel2 : BaseModel, ISimpleModel
    {
        public SidewallSelectionModel2(BaseModelDeps baseModelDeps)
            : base(baseModelDeps)
        {
        }

        /// <summary>Nothing is written: the choice is handed to the selection that asked for it.</summary>
        public ISaveResult Save(object saveParameters)
        {
            return new Allabex.Core.DomainObjects.SaveResult(false);
        }
    }
}
