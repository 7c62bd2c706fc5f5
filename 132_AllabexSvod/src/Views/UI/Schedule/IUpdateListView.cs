using System.Collections.Generic;
using System.Data;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// View of the update list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUpdateListView : IView
    {
        void DisableRowWithLink(int planId);
        void DisableRowWithLink(int openedLink, bool value);
        void UpdateData(object groupData, object value);
        void UpdateData(DataRow currentRow, DataTable value, List<int> value2);
    }
}
