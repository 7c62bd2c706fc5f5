/*
 * Login presenter for the SQL administrator. It forwards entityID to LoginPresenter and supplies
 * SqlAdminProjectClassModel.ProjectClass as its project class. The attribute ties it to
 * SqlAdministratorLoginModel as its model type.
 */
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.Nodes;
using Allabex.Core.ServiceHelper;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.SqlAdministrator.Views;

namespace Allabex.SqlAdministrator.DomainControllers
{
    [KnownModelType(typeof(SqlAdministratorLoginModel))]
    public class SqlAdministratorLoginPresenter : LoginPresenter
    {
        public SqlAdministratorLoginPresenter(string entityID) 
            : base(entityID)
        {
        }

        protected override Core.DomainObjects.ProjectClass ProjectClassInstance
        {
            get { return SqlAdminProjectClassModel.ProjectClass; }
        }
    }
}
