using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the users who may unlock the cells of forms: the list of the records of its
    /// entity (LINK_USER, LOGINAME, FIO), to which the users picked are added.
    /// </summary>
    public class UsersForUnlockCellsModel : BaseDictionaryModel
    {
        public UsersForUnlockCellsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The records as loaded (its first table: the users).</summary>
        public new SchemableRelationalOutcome Outcome => LocalDbOutcome;
    }
}
