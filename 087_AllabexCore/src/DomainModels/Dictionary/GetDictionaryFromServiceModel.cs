using Allabex.Core.DomainModels.Abstract;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// The records of a dictionary for the dictionary controllers, on the model's data source.
    /// </summary>
    public class GetDictionaryFromServiceModel : GetDictionaryModel
    {
        public GetDictionaryFromServiceModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps, dbAccessProvider)
        {
        }
    }
}
