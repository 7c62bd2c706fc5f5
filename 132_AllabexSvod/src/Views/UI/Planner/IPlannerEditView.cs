using System.Collections.Generic;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Planner
{
    /// <summary>
    /// View of the planner edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IPlannerEditView : IView, Allabex.Svod.Views.UI.Abstract.IActivateSaveButton
    {
        event ViewEventHandler<IPlannerEditView, ViewEventArgs> CheckBeforeSave;
        event ViewEventHandler<IPlannerEditView, LoadBudgetHierarchyVersionEventArgs> LoadBudgetHierarchyVersion;
        event ViewEventHandler<IPlannerEditView, EditBaseDictionaryEntityArgs> LoadFormDefaultAttributes;
        event ViewEventHandler<IPlannerEditView, EditBaseDictionaryEntityArgs> LoadFormGroupKS;
        event ViewEventHandler<IPlannerEditView, ViewEventArgs<string, int?>> LoadUserList;

        void AfterLoadBudgetTree(DataTable versions, DataTable treeData, int versionLink);
        void AfterLoadUserList(string entity, DataTable users);
        void BuildFormsTree(int? link);
        void OnChooseGroupKS(int? link);

        /// <summary>Shows the results of the check of the task (<c>null</c>: none).</summary>
        void AfterCheck(List<Allabex.Svod.Utils.Validation.ObjectValidateResult> results);
    }
}
