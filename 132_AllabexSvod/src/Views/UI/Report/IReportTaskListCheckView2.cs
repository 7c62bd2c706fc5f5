using System.Collections.Generic;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// View of the report task list check 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportTaskListCheckView2 : IBaseDictionaryView2, IBaseSvodView
    {
        event ViewEventHandler<IReportTaskListCheckView2, GetSignDataEventArgs> GetSignData;
        event ViewEventHandler<IReportTaskListCheckView2, SaveSignDataEventArgs> SaveSignData;
    }
}
