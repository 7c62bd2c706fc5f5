using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the creation of users from the domain's accounts: the list of the records of its entity.
    /// </summary>
    public class DomainUsersCreationModel : BaseDictionaryModel
    {
        public DomainUsersCreationModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
