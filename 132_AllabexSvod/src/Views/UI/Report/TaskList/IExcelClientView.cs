using System.Data;
using System.Threading;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the excel client screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IExcelClientView : IView
    {
    }
}
