using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The model of the screen of the auto value of a column of a universal dictionary; the value is
    /// kept with the dictionary being edited, so it has nothing of its own to save.
    /// </summary>
    public class UniDictColumnAutoValueModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
