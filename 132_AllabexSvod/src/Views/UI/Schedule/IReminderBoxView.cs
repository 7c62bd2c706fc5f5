using System.Collections.Generic;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// View of the reminder box screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReminderBoxView : IView
    {
        void CheckDelete(List<int> links);
        void CheckUnlink(List<int> links);
        void RefreshData();
    }
}
