using System.Collections.Generic;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the users who may unlock the cells of forms: the list of the records of its
    /// entity (LINK_USER, LOGINAME, FIO), to which the users picked are added. The navigator opens it by no
    /// entity, so the model names its own (the navigator's code; dbo.users_for_unlock_cells_get/_save).
    /// </summary>
    [KnownEntityID("USERS_FOR_UNLOCK_CELLS")]
    public class UsersForUnlockCellsModel : BaseDictionaryModel
    {
        public UsersForUnlockCellsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The records as loaded (its first table: the users).</summary>
        public new SchemableRelationalOutcome Outcome => LocalDbOutcome;

        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.users_for_unlock_cells_get";
            return identifier;
        }

        protected override string SaveProcedure => "dbo.users_for_unlock_cells_save";
    }
}
