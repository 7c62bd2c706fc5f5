using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Dictionary
{
    /// <summary>
    /// The model of the screen of a dictionary of groups (its entity): the screen exports the checked
    /// groups of the entity and imports groups through the import screen, so it has nothing of its own
    /// to save.
    /// </summary>
    public class DictionaryGroupModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
