/*
 * Declares a dictionary presenter for user visual schema access that adds no members of its own.
 * All its behaviour comes from BaseDictionaryPresenter, typed to IUserVisualSchemaAccessView and
 * UserVisualSchemaAccessModel.
 */
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.DbClient;
using Allabex.Svod.Utils.Structures;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public class UserVisualSchemaAccessPresenter : BaseDictionaryPresenter<IUserVisualSchemaAccessView, UserVisualSchemaAccessModel>
    {
        /// <summary>
        /// The dependency bundle goes unchanged to the base constructor, so the class keeps no
        /// state of its own.
        /// </summary>
        public UserVisualSchemaAccessPresenter(BaseDictionaryPresenterDeps<IUserVisualSchemaAccessView, UserVisualSchemaAccessModel> deps) : base(deps)
        {
        }
    }
}
