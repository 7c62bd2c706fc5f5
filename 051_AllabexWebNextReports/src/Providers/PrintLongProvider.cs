/*
 * Starts a print job through the long-task runner, which runs PrintService.PrintTaskRun for the
 * current client. The resulting LongTaskInfo is returned at once in an already completed Task.
 */
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Services.Long;
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports.Services;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.WebNext.Models.Core.Hub;

namespace Allabex.WebNext.Reports.Providers
{
    /// <inheritdoc />
    public class PrintLongProvider : IPrintProvider
    {
        private readonly IUserSessionAccessor userSessionAccessor;
        private readonly IUserContextAccessor userContextAccessor;
        private readonly ILongTaskRunner longTaskRunner;

        public PrintLongProvider(IUserSessionAccessor userSessionAccessor,
                                 IUserContextAccessor userContextAccessor,
                                 ILongTaskRunner longTaskRunner)
        {
            this.userSessionAccessor = userSessionAccessor;
            this.userContextAccessor = userContextAccessor;
            this.longTaskRunner = longTaskRunner;
        }

        private UserSession UserSession => userSessionAccessor.UserSession;

        private DataSource DataSource => userContextAccessor.Context.DataSource;

        /// <inheritdoc />
        public Task<LongTaskInfo> LongPrint(PrintServiceParam printServiceParam, string title,
            bool polling = false, CancellationToken cancellationToken = default)
        {
            // A caller's true is kept as given. A false becomes true when
            // SignalRHub.GetClientProxy returns null for this client.
            if (!polling)
            {
                polling = SignalRHub.GetClientProxy(UserSession.ClientId) == null;
            }

            // UserSession.ClientId inside the lambda is read when the runner invokes it, not at
            // this call. DataSource is read now.
            var result = longTaskRunner.Execute<PrintService>((service, longTaskInfo, cts) =>
                    service.PrintTaskRun(UserSession.ClientId, printServiceParam, longTaskInfo, cts),
                DataSource, "Запуск печати", polling);

            return Task.FromResult(result);
        }
    }
}
