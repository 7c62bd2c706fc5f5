using System;
using System.Collections.Generic;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.User;

namespace Allabex.Svod.DomainModels.User
{
    /// <summary>
    /// The list of the users: the users' administration's list (UserAdmModel) with the group
    /// operations as the list screen calls them.
    /// </summary>
    public class UserListModel : UserAdmModel
    {
        public UserListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The identifier of the last load of the list.</summary>
        public BaseDictionaryIdentifier LoadCommandArguments => OutcomeIdentifier;

        /// <summary>Deletes the users picked; the result sets of the delete (the users not deleted: login, error).</summary>
        public System.Data.DataSet DeleteUsers(List<int> userLinks)
        {
            return DeleteUsers(null, userLinks, Guid.NewGuid()).OutputDataSet;
        }

        /// <summary>Clears the rights of the users the arguments name, of the kinds marked.</summary>
        public SvodSaveResult ClearUserRights(ClearUserRightsEventArgs args)
        {
            return ClearUserRights(null, args.UserLinks, args.ClearBudgetTree, args.ClearDictions, args.ClearForms, args.ClearStatuses);
        }

        /// <summary>Synchronises the list of the users with the directory of the accounts.</summary>
        public void SynchronizeUserList(BaseDictionaryIdentifier loadCommandArguments)
        {
            throw new NotSupportedException("Источник синхронизации списка пользователей (каталог учетных записей) не известен.");
        }
    }
}
