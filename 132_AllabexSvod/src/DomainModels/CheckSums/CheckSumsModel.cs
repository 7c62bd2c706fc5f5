using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the list of control-sum rule groups and their rules.
    /// </summary>
    public class CheckSumsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
