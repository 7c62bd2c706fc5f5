/*
 * Declares the calls that can be sent to a connected client. Each call returns a Task, and most
 * take no arguments.
 */
using System.Threading.Tasks;

namespace Allabex.WebNext.Core
{
    public interface ITypedHubClient
    {
        Task CallBack(object result);
        Task Finish(string taskId, object result);
        /// <summary>
        /// The progress calls and CustomProgress take params arrays, so any number of values can be
        /// passed.
        /// </summary>
        Task ProgressMessage(params object[] args);
        Task ProgressPrint(params object[] args);
        Task Logout();
        Task Say(string message);
        Task CustomProgress(params object[] args);
        /// <summary>
        /// The trace payload goes as an object, labelled by the gid string.
        /// </summary>
        Task SQLTrace(string gid, object data);
        Task ChooseBoxShow();
        Task ShowInputForm();
        Task RefreshList();
        Task ShowProtocol();
        Task ShowMask();
        Task HideMask();
        Task CheckLogout();
        Task AnalyzePrintResult();
        Task NoCacheColumnsLoaded();
        Task LongTaskInfo();
        Task BackgroundTaskCallback();
    }
}
