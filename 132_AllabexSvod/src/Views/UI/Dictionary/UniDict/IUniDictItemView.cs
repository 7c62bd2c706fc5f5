/*
 * Declares the contract between the uni dict item screen and its presenter: the view raises the
 * events for the work it asks for (loading rows, hierarchies, rights, budgets, Excel data;
 * syncing, validating, exporting; group operations), and the presenter calls the After… methods to
 * show each result. The interface only pairs these by name, for example LoadExcelData with
 * AfterLoadExcelData, and sets no order of calls itself. Budgets, UniDict and the other
 * object-typed members hide their concrete types, so users must cast them.
 */
using System;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.Views.UI.Dictionary.UniDict
{
    /// <summary>
    /// View of the uni dict item screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictItemView : IBaseSvodView, ISelectedView, IShowProtocol, IActivateSaveButton
    {
        event ViewEventHandler<IUniDictItemView, ChangeDictionCodeItemEventArgs> ChangeDictionCodeItem;
        event ViewEventHandler<IUniDictItemView, EventArgs> ClearServerCache;
        event ViewEventHandler<IUniDictItemView, CloneDictionHierarchyEventArgs> CloneDictionRowHierarchy;
        event ViewEventHandler<IUniDictItemView, UniDictExportEventArgs> Export;
        /// <summary>
        /// The event carries its data in UniDictOperationEventArgs, while BeforeGroupOperation and
        /// AfterGroupOperation name the operation only by a code string.
        /// </summary>
        event ViewEventHandler<IUniDictItemView, UniDictOperationEventArgs> GroupOperation;
        event ViewEventHandler<IUniDictItemView, LoadBudgetHierarchyVersionEventArgs> LoadBudgetHierarchyVersion;
        event ViewEventHandler<IUniDictItemView, LoadBudgetsDictionaryEventArgs> LoadBudgets;
        event ViewEventHandler<IUniDictItemView, LoadUniDictExcelDataEventArgs> LoadExcelData;
        event ViewEventHandler<IUniDictItemView, LoadOrganizationsDictionaryEventArgs> LoadOrganizations;
        event ViewEventHandler<IUniDictItemView, LoadUniDictPointEventArgs> LoadUniDictPoint;
        event ViewEventHandler<IUniDictItemView, ViewEventArgs> LoadUniDictRights;
        event ViewEventHandler<IUniDictItemView, LoadUniDictHierarchyEventArgs> LoadUniDictRowsHierarchy;
        event ViewEventHandler<IUniDictItemView, ViewEventArgs> LoadUniDictRowsHierarchyList;
        event ViewEventHandler<IUniDictItemView, ViewEventArgs> MakeCodesComposite;
        event ViewEventHandler<IUniDictItemView, ViewEventArgs> MakeCodesMonolite;
        event ViewEventHandler<IUniDictItemView, OpenUniDictDictionaryEventArgs> OpenUniDict;
        event ViewEventHandler<IUniDictItemView, EventArgs> PrepareUniDict;
        event ViewEventHandler<IUniDictItemView, EventArgs> RebuildHierarchy;
        event ViewEventHandler<IUniDictItemView, ViewEventArgs> SyncUniDict;
        event ViewEventHandler<IUniDictItemView, EventArgs> SyncUniDictServer;
        event ViewEventHandler<IUniDictItemView, LoadDataTableEventArgs> UniDictListRequest;
        event ViewEventHandler<IUniDictItemView, UniDictRequestEventArgs> UniDictRequest;
        event ViewEventHandler<IUniDictItemView, EventArgs> ValidateDictionary;

        /// <summary>
        /// Typed as object, so a reader must cast it to whatever type the implementation returns.
        /// </summary>
        object Budgets { get; }
        bool IsBudgetTreeVisible { get; }
        object UniDict { get; }

        void ActivateSaveButton();
        void AfterCompositeCodeChange();
        void AfterGroupOperation(string operationCode);
        void AfterLoadBudgetTree();
        void AfterLoadExcelData();
        void AfterLoadUniDictPoint();
        void AfterLoadUniDictRights();
        /// <summary>
        /// Besides the date, the hierarchy result comes with a history link and a flag.
        /// </summary>
        void AfterLoadUniDictRowsHierarchy(int historyLink, DateTime date, bool value);
        void AfterLoadUniDictRowsHierarchyList();
        void AfterPrepareUniDict();
        void AfterSwitchToCompositeCode();
        void AfterSync();
        /// <summary>
        /// The validation result type is written out in full, since no using line here brings in
        /// its namespace.
        /// </summary>
        void AfterValidateDictionary(Allabex.Svod.DomainModels.Dictionary.UniDict.UniDictItemValidateResult validateResult);
        /// <summary>
        /// Takes the same object-typed row parameter as RemoveSaveButtonHandler, so the two form a
        /// pair over one row.
        /// </summary>
        void AttachSaveButtonHandler(object tabDictionRow);
        void BeforeGroupOperation(string operationCode);
        /// <summary>
        /// Organizations come back for a given date, typed as object.
        /// </summary>
        object GetOrganizations(DateTime date);
        void RemoveSaveButtonHandler(object tabDictionRow);
        void SetEditState();
        /// <summary>
        /// The table comes with a visual schema and a text, the schema again typed as object.
        /// </summary>
        void ShowTable(DataTable dataTable, object getVisualSchema, string text);
    }
}
