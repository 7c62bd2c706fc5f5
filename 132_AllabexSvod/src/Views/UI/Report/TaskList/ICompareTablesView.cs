using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the compare tables screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICompareTablesView : IView
    {
        event ViewEventHandler<ICompareTablesView, EventArgs> AfterSelectVisibleColumns;

        void ShowExcelTables();
    }
}
