using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The list of the users by region (entity RPN_USERS_LIST_BY_REGION): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("RPN_USERS_LIST_BY_REGION")]
    public class UsersListByRegionModel : BaseDictionaryModel
    {
        public UsersListByRegionModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
