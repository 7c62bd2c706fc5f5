using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;

namespace Allabex.Svod.Views.UI.RouteAgreement
{
    /// <summary>
    /// View of the route agreement edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IRouteAgreementEditView : IView
    {
        event ViewEventHandler<IRouteAgreementEditView, LoadBudgetHierarchyVersionEventArgs> LoadBudgetHierarchyVersion;

        void AfterLoadBudgetTree(DataTable versions, DataTable tree, int versionLink);
        void PaintFormRow(int currFormLink);
    }
}
