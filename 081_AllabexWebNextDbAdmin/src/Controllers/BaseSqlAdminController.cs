namespace Allabex.WebNext.DbAdmin.Controllers
{
    using Allabex.WebNext.Core;
    using Allabex.WebNext.Core.Controllers;
    using Allabex.WebNext.DbAdmin.Models;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Placed on the abstract base, so the controllers derived from it share one authorization
    /// rule.
    /// </summary>
    [UserSessionIsAuthorized("IsGeneralAdmin")]
    public abstract class BaseSqlAdminController : BaseController
    {
        /// <summary>
        /// Set once in the constructor and shared with derived controllers.
        /// </summary>
        protected SqlAdminDataSourceStorage SqlAdminDataSourceStorage { get; }

        protected BaseSqlAdminController(SqlAdminDataSourceStorage sqlAdminDataSourceStorage, ILoggerFactory loggerFactory, 
            IUserSessionAccessor userSessionAccessor) : base(loggerFactory, userSessionAccessor)
        {
            SqlAdminDataSourceStorage = sqlAdminDataSourceStorage;
        }
    }
}
