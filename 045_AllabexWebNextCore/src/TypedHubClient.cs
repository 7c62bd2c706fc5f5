/*
 * Sends hub messages to the open pages of one client id, each method passing its own name and its
 * arguments through SignalRHub.ClientProxy. The proxy is looked up at every call, so pages that
 * connect after this object is made are reached too.
 */
using System.Threading.Tasks;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// The typed client of one client id: each call goes to the pages of the client under the
    /// method's own name, and is dropped when the client has no open connection.
    /// </summary>
    internal sealed class TypedHubClient : ITypedHubClient
    {
        private readonly string m_clientId;

        public TypedHubClient(string clientId)
        {
            m_clientId = clientId;
        }

        /// <summary>
        /// Every method goes through here. When SignalRHub.GetClientProxy returns null, the
        /// returned task completes without sending anything.
        /// </summary>
        private Task Send(string method, params object[] args) => SignalRHub.ClientProxy(m_clientId, method, args);

        /// <summary>
        /// The parameter is typed object, so even an array goes to the page as a single argument.
        /// </summary>
        public Task CallBack(object result) => Send(nameof(CallBack), result);
        public Task Finish(string taskId, object result) => Send(nameof(Finish), taskId, result);
        /// <summary>
        /// args is passed on as the params array itself, so ProgressMessage("a", 1) sends two
        /// arguments rather than one array; ProgressPrint and CustomProgress work the same way.
        /// </summary>
        public Task ProgressMessage(params object[] args) => Send(nameof(ProgressMessage), args);
        public Task ProgressPrint(params object[] args) => Send(nameof(ProgressPrint), args);
        /// <summary>
        /// Methods without parameters send an empty argument list.
        /// </summary>
        public Task Logout() => Send(nameof(Logout));
        public Task Say(string message) => Send(nameof(Say), message);
        public Task CustomProgress(params object[] args) => Send(nameof(CustomProgress), args);
        public Task SQLTrace(string gid, object data) => Send(nameof(SQLTrace), gid, data);
        public Task ChooseBoxShow() => Send(nameof(ChooseBoxShow));
        public Task ShowInputForm() => Send(nameof(ShowInputForm));
        public Task RefreshList() => Send(nameof(RefreshList));
        public Task ShowProtocol() => Send(nameof(ShowProtocol));
        public Task ShowMask() => Send(nameof(ShowMask));
        public Task HideMask() => Send(nameof(HideMask));
        public Task CheckLogout() => Send(nameof(CheckLogout));
        public Task AnalyzePrintResult() => Send(nameof(AnalyzePrintResult));
        public Task NoCacheColumnsLoaded() => Send(nameof(NoCacheColumnsLoaded));
        public Task LongTaskInfo() => Send(nameof(LongTaskInfo));
        public Task BackgroundTaskCallback() => Send(nameof(BackgroundTaskCallback));
    }
}
