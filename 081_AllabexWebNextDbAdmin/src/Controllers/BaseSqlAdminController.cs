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

        /// <summary>
        /// Progress of a long action of the request, sent to the pages of the request's client over
        /// SignalR (method "Progress"); dropped when the client has no open connection.
        /// </summary>
        protected System.IProgress<Allabex.Core.Multithreading.ProgressInfo> SignalR_Progress
        {
            get
            {
                var clientId = ClientId;
                return new System.Progress<Allabex.Core.Multithreading.ProgressInfo>(info =>
                    _ = Allabex.Core.WebNext.Models.Core.Hub.SignalRHub.GetClientProxy(clientId)?.SendCoreAsync("Progress", [info]));
            }
        }
    }
}
