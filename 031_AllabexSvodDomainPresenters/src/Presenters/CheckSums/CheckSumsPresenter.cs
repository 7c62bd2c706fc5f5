/*
 * Presents the list of check sum rules and their rule groups. It titles the frame, passes view
 * commands to the model, to background commands, or to the editor, import, export and selection
 * presenters, and keeps the grid in step with stored data. Group edits change the model and call
 * BeginSave, after which OnSaved calls BeginReload; background commands reload from their
 * completion callbacks instead. OnReloading stores the view's active grid rows in
 * ActiveGridRowsAfterReload before a reload, and OnReloaded puts them back and clears them. Budget
 * selection for a group uses the relation IDs GroupBudget and GroupBudgetOrg, which also decide
 * the selectable presenter and how OnValuesSelected merges the chosen items into the group's
 * budget table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Storage;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.ViewStates;
using System.Data;
using System.Runtime.InteropServices;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    /// <summary>
    /// Presenter over CheckSumsModel and ICheckSumsView. It holds no state of its own except the
    /// grid positions kept across a reload.
    /// </summary>
    public class CheckSumsPresenter : BaseSvodSimplePresenter<ICheckSumsView, CheckSumsModel>
    {
        /// <summary>
        /// Snapshot of the view's active grid rows, taken in OnReloading and used once in
        /// OnReloaded. It is null whenever there is nothing to restore.
        /// </summary>
        private SerializableDictionary<string, int> ActiveGridRowsAfterReload { get; set; }

        /// <summary>
        /// Win32 call that frees the unmanaged icon handle created by Bitmap.GetHicon.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Turns a bitmap resource into a frame icon that owns its own data. Icon.FromHandle does
        /// not take ownership of the handle, so the icon is cloned first; after that the temporary
        /// wrapper and the raw handle can both be released without harming the returned icon.
        /// </summary>
        private System.Drawing.Icon LoadFrameIcon(string imageName)
        {
            // The cast assumes LoadImage returns a Bitmap for this name; any other image type
            // throws InvalidCastException here.
            var hIcon = ((System.Drawing.Bitmap)ResourceProvider.LoadImage(imageName)).GetHicon();
            using (var tempIcon = System.Drawing.Icon.FromHandle(hIcon))
            {
                // The clone is what gets returned; tempIcon is disposed by the using block.
                var icon = (System.Drawing.Icon)tempIcon.Clone();
                // Mono's handle is no Windows icon and its user32 has no DestroyIcon.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT) DestroyIcon(hIcon);
                return icon;
            }
        }

        /// <summary>
        /// Adds an icon and a title to the base overrides, and only when the presenter is opened.
        /// Other command types, and entity IDs matching neither branch, get the base overrides
        /// unchanged.
        /// </summary>
        public override ViewContext.OverrideProperties GetViewContextOverride(ViewContextIdentifier viewContextID, Core.DomainControllers.Abstract.Presenters.PresenterCommandType presenterCommandType)
        {
            var overrideProps = base.GetViewContextOverride(viewContextID, presenterCommandType);
            if (presenterCommandType == Core.DomainControllers.Abstract.Presenters.PresenterCommandType.Open)
            {
                // In-document check sums use the edit icon, and the title includes the form name.
                // The direct cast throws if OutcomeIdentifier is not a CheckSumsIdentifier.
                if (SimpleModel.EntityID.Value.Equals("CHECK_SUMS_DOCUMENT_INSIDE"))
                    overrideProps.FrameInfo.MergeWith(new FrameInfo { Icon = LoadFrameIcon("edit"), Text = string.Format("Внутридокументные КС (форма {0})", ((CheckSumsIdentifier)OutcomeIdentifier).Name) });
                // Between-document check sums use the dict icon and a fixed title. Both checks
                // run, but an EntityID can match at most one of them.
                if (SimpleModel.EntityID.Value.Equals("CHECK_SUMS_BETWEEN_DOCUMENT"))
                    overrideProps.FrameInfo.MergeWith(new FrameInfo { Icon = LoadFrameIcon("dict"), Text = "Междокументные КС" });
            }

            return overrideProps;
        }

        /// <summary>
        /// Chooses which presenter serves a selection request from the view, based on its relation
        /// ID.
        /// </summary>
        public override Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                // Budget-only selection for a group is served by the budget dictionary opened with
                // the DICTIONARY_BUDG key.
                case "GroupBudget":
                    return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(typeof(BudgetsDictionaryPresenter), "DICTIONARY_BUDG");
                // Budget and organization pairs are chosen from the budget hierarchy.
                case "GroupBudgetOrg":
                    return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(typeof(BudgetHierarchyPresenter));
            }

            // Any other relation ID is left to the base presenter.
            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        /// <summary>
        /// Merges the values picked in a selection presenter into the budget table of the group
        /// being edited. Table 0, row 0 supplies LINK_GROUP and table 1 holds the group's budget
        /// rows. Each case first marks its whole share of the group's rows as deleted, then
        /// restores or adds a row for every selected value, so the selection fully replaces that
        /// share.
        /// </summary>
        public override void OnValuesSelected(object sender, Core.Collections.DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "GroupBudget":
                    {
                        // modifyingContext.Current must be the group DataSet, with at least one
                        // row in table 0.
                        var ds = (DataSet)modifyingContext.Current;
                        var groupLink = (int)ds.Tables[0].Rows[0]["LINK_GROUP"];
                        var budgets = ds.Tables[1];

                        // Budget-only rows are those with an empty organization code. Rows with an
                        // organization belong to the GroupBudgetOrg case and are not touched here.
                        foreach (DataRow row in budgets.Select(string.Format("LINK_GROUP={0} AND CODE_ORGANIZATION=''", groupLink)))
                        {
                            // Rows added earlier in this session are removed from the table
                            // outright by Delete; stored rows stay in the table with the Deleted
                            // state.
                            row.Delete();
                        }

                        foreach (var value in selectedValues)
                        {
                            // The code is trimmed so it compares equal to the stored CODE_BUDGET,
                            // which the search below matches case-insensitively.
                            var budgetCode = value["CODE"].ToString().Trim();

                            // Searches every row, including deleted ones. A deleted row's Current
                            // values cannot be read, so its Original version is used instead.
                            // DBNull converts to an empty string, so a null organization code also
                            // counts as budget-only here.
                            var sameRow = budgets.Rows
                                .Cast<DataRow>()
                                .Select(dr => new { dr, rowState = dr.RowState })
                                .Select(a => new { a.dr, rowVersion = a.rowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current })
                                .Where(a => object.Equals(a.dr["LINK_GROUP", a.rowVersion], groupLink)
                                    && String.Equals(a.dr["CODE_BUDGET", a.rowVersion].ToString(), budgetCode, StringComparison.InvariantCultureIgnoreCase)
                                    && a.dr["CODE_ORGANIZATION", a.rowVersion].ToString().Length == 0)
                                .Select(a => a.dr)
                                .FirstOrDefault();

                            // Example: the group holds budgets A and B and the user picks B and C.
                            // Both rows were deleted above; B is found and restored, C is added as
                            // a new row, and A stays deleted until the next save.
                            if (sameRow != null)
                            {
                                // RejectChanges returns the row to its original values and to the
                                // Unchanged state, so a kept budget is not written again as delete
                                // plus insert.
                                if (sameRow.RowState == DataRowState.Deleted)
                                    sameRow.RejectChanges();
                            }
                            else
                            {
                                // New budget-only rows use DBNull for LINK_ORGANIZATION and an
                                // empty string for CODE_ORGANIZATION. This matches the filter
                                // above, so a later reselection finds these rows.
                                var row = budgets.NewRow();
                                row["LINK_GROUP"] = groupLink;
                                row["LINK_BUDGET"] = value["LINK_BUDGET"];
                                row["CODE_BUDGET"] = budgetCode;
                                row["LINK_ORGANIZATION"] = DBNull.Value;
                                row["CODE_ORGANIZATION"] = string.Empty;
                                budgets.Rows.Add(row);
                            }
                        }
                        break;
                    }
                case "GroupBudgetOrg":
                    {
                        var ds = (DataSet)modifyingContext.Current;
                        var groupLink = (int)ds.Tables[0].Rows[0]["LINK_GROUP"];
                        var budgets = ds.Tables[1];

                        // Only rows with an organization are cleared, which leaves the budget-only
                        // rows of the GroupBudget case as they are.
                        foreach (DataRow row in budgets.Select(string.Format("LINK_GROUP={0} AND CODE_ORGANIZATION<>''", groupLink)))
                        {
                            row.Delete();
                        }

                        // Each selected value is cast to a string-keyed SerializableDictionary; an
                        // element of any other type throws InvalidCastException.
                        foreach (Allabex.Core.Collections.SerializableDictionary<string> value in selectedValues)
                        {
                            var budgetLink = value["LINK_BUDGET"];
                            // Unlike the GroupBudget case, the codes are not trimmed, so
                            // surrounding spaces take part in the case-insensitive match.
                            var budgetCode = value["BUDGET_CODE"].ToString();
                            var organizationLink = value["LINK_ORGANIZATION"];
                            var organizationCode = value["ORGANIZATION_CODE"].ToString();

                            // A row matches on group, budget code and organization code together.
                            // The same budget can therefore appear once for each organization.
                            var sameRow = budgets.Rows
                                .Cast<DataRow>()
                                .Select(dr => new { dr, rowState = dr.RowState })
                                .Select(a => new { a.dr, rowVersion = a.rowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current })
                                .Where(a => object.Equals(a.dr["LINK_GROUP", a.rowVersion], groupLink)
                                    && String.Equals(a.dr["CODE_BUDGET", a.rowVersion].ToString(), budgetCode, StringComparison.InvariantCultureIgnoreCase)
                                    && String.Equals(a.dr["CODE_ORGANIZATION", a.rowVersion].ToString(), organizationCode, StringComparison.InvariantCultureIgnoreCase))
                                .Select(a => a.dr)
                                .FirstOrDefault();

                            if (sameRow != null)
                            {
                                if (sameRow.RowState == DataRowState.Deleted)
                                    sameRow.RejectChanges();
                            }
                            else
                            {
                                var row = budgets.NewRow();
                                row["LINK_GROUP"] = groupLink;
                                row["LINK_BUDGET"] = budgetLink;
                                row["CODE_BUDGET"] = budgetCode;
                                row["LINK_ORGANIZATION"] = organizationLink;
                                row["CODE_ORGANIZATION"] = organizationCode;
                                budgets.Rows.Add(row);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Attaches the presenter's handlers after the base subscriptions. Every handler added here
        /// has a matching removal in UnsubscribeFromViewEvents; leaving one out would make it fire
        /// twice after the view is subscribed again.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.CreateCheckSumRule += listView_CreateCheckSumRule;
            View.EditCheckSumRule += listView_EditCheckSumRule;
            View.CopyCheckSumRule += listView_CopyCheckSumRule;
            View.ExportRules += listView_ExportRules;
            ((IBaseImportView)View).Import += listView_Import;
            View.IncludeRulesInGroup += listView_IncludeRulesInGroup;
            View.ExcludeRulesFromGroup += listView_ExcludeRulesFromGroup;
            View.ModifyKSGroup += listView_ModifyKSGroup;
            View.DeleteKSGroup += listView_DeleteKSGroup;
            View.TransferRules += listView_TransferRules;
            View.CopyKSGroup += listView_CopyKSGroup;
            View.OnReplace += listView_OnReplace;
            View.GroupOperation += ListView_GroupOperation;
            View.OnExcelEdit += listView_OnExcelEdit;
            View.OnExcelEditR += listView_OnExcelEditR;
            View.OnGroupSelected += listView_OnGroupSelected;
        }

        /// <summary>
        /// Detaches in the same order as SubscribeToViewEvents and calls the base last, the reverse
        /// of subscribing.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.CreateCheckSumRule -= listView_CreateCheckSumRule;
            View.EditCheckSumRule -= listView_EditCheckSumRule;
            View.CopyCheckSumRule -= listView_CopyCheckSumRule;
            View.ExportRules -= listView_ExportRules;
            ((IBaseImportView)View).Import -= listView_Import;
            View.IncludeRulesInGroup -= listView_IncludeRulesInGroup;
            View.ExcludeRulesFromGroup -= listView_ExcludeRulesFromGroup;
            View.ModifyKSGroup -= listView_ModifyKSGroup;
            View.DeleteKSGroup -= listView_DeleteKSGroup;
            View.TransferRules -= listView_TransferRules;
            View.CopyKSGroup -= listView_CopyKSGroup;
            View.OnReplace -= listView_OnReplace;
            View.GroupOperation -= ListView_GroupOperation;
            View.OnExcelEdit -= listView_OnExcelEdit;
            View.OnExcelEditR -= listView_OnExcelEditR;
            View.OnGroupSelected -= listView_OnGroupSelected;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Группировочные операции
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void ListView_GroupOperation(ICheckSumsView sender, GroupOperationArgs args)
        {
            // The local copy is captured by the background lambdas below. GET_RULES_DATA fills its
            // Data on the worker and then passes the same object back to the view.
            var _args = args;
            // Codes not listed here are ignored.
            switch (_args.Code)
            {
                case "EDIT_RULES_DATA":
                    // Opens the bulk rule change presenter for the rule links chosen in the view.
                    var ident = new CheckSumsChangeIdentifier() { RuleLinks = _args.Links };
                    DomainProvider.ResolvePresenter<CheckSumsChangePresenter>(DataSource, ident).BeginOpen();
                    break;

                case "GET_RULES_DATA":
                    BeginBackgroundCommand("Загрузка данных правил...",
                         Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder
                            .FromBackgroundCommand((Core.Multithreading.IBackgroundHandler bgHandler, out object result, object[] arguments) => {

                                result = null;
                                // The rule data is loaded off the UI thread, and
                                // AfterGroupOperation receives the args only after that load has
                                // finished.
                                _args.Data = SimpleModel.GetRulesData(_args.Links);
                                return true;

                            })
                        .OnCompleted(delegate(object sender2, Core.Multithreading.CompleteState e2)
                        {
                            View.AfterGroupOperation(_args);
                        }));
                    break;

                case "CHANGE_RULES":
                    BeginBackgroundCommand("Применение изменений к правилам...",
                         Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder
                            .FromBackgroundCommand((Core.Multithreading.IBackgroundHandler bgHandler, out object result, object[] arguments) => {

                                result = null;
                                // Data carries the new rule values and Additional must hold a
                                // DataTable; the model gets bgHandler so it can report progress.
                                SimpleModel.ChangeRules(bgHandler, _args.Data, (System.Data.DataTable)_args.Additional);
                                return true;

                            })
                        .OnCompleted(delegate(object sender2, Core.Multithreading.CompleteState e2)
                        {
                            // Reloads once the changes are applied, and OnReloading keeps the
                            // current grid position through it.
                            BeginReload();
                        }));
                    break;

                case "SYNC_CHECKSUMS":
                    // Additional must be a string-keyed dictionary holding grouplinks, rulelinks,
                    // delsystemrules, deluserrules and exportonlytitle. The form list holds the
                    // identifier's FormLink when one is set and is empty otherwise; Mode is passed
                    // as a byte.
                    ReportStructTasks.SyncChecksums(
                        this,
                        (List<Int32>)((SerializableDictionary<string>)_args.Additional)["grouplinks"],
                        (List<Int32>)((SerializableDictionary<string>)_args.Additional)["rulelinks"],
                        SimpleModel.OutcomeIdentifier.FormLink.HasValue ? new List<Int32>(new Int32[] { SimpleModel.OutcomeIdentifier.FormLink.Value }) : new List<Int32>(),
                        Convert.ToBoolean(((SerializableDictionary<string>)_args.Additional)["delsystemrules"]),
                        Convert.ToBoolean(((SerializableDictionary<string>)_args.Additional)["deluserrules"]),
                        Convert.ToBoolean(((SerializableDictionary<string>)_args.Additional)["exportonlytitle"]),
                        (Byte)SimpleModel.Mode);
                       
                    break;

                case "open_entity_manager":
                    open_entity_manager();
                    break;
            }
        }

        /// <summary>
        /// Copies a group on a background command. newGroupLink is set on the worker and read in
        /// the completion callback, which runs after the worker has finished.
        /// </summary>
        private void listView_CopyKSGroup(ICheckSumsView sender, ModifyKSGroupEventArgs args)
        {
            int? newGroupLink = null;
            BeginBackgroundCommand("Копирование группы",
                         Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder
                            .FromBackgroundCommand((Core.Multithreading.IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                            {

                                result = null;
                                // args.ToDataRow supplies the group fields for the copy, and
                                // CopyRules decides whether the rules are copied too.
                                newGroupLink = SimpleModel.CopyGroup(args.GroupLink, args.ToDataRow(), args.Data, args.Code, args.CopyRules);
                                return true;

                            })
                        .OnCompleted(delegate(object sender2, Core.Multithreading.CompleteState e2)
                        {
                            // When the model returns a link, the grid is moved to the new group
                            // row.
                            if (newGroupLink.HasValue)
                            {
                                View.SetActiveGridRows(
                                    new SerializableDictionary<string, int>() 
                                    { 
                                        { "LINK_GROUP", newGroupLink.Value } 
                                    });
                            }

                            // A reload happens only when rules were copied as well.
                            if (args.CopyRules)
                                BeginReload();
                        }));
        }

        /// <summary>
        /// Opens the replace presenter as a dialog for the group chosen in the view.
        /// </summary>
        private void listView_OnReplace(ICheckSumsView sender, TransferCheckSumsRulesEventArgs args)
        {
            var ident = new CheckSumsReplaceIdentifier();
            // The group link is converted with ToInt32(0) before it is stored on the identifier.
            ident.GroupLink = args.GroupLink.ToInt32(0);
            DomainResolvingMixin.ResolveSimplePresenter<CheckSumsReplacePresenter>(this, ident, new FrameContext(FrameType.Dialog)).BeginOpen();
        }

        private void listView_OnExcelEdit(ICheckSumsView sender, TransferCheckSumsRulesEventArgs args)
        {
            var ident = new CheckSumsExcelEditIdentifier();
            ident.GroupLink = args.GroupLink.ToInt32(0);
            // The Excel edit presenter gets the default frame, not a dialog.
            DomainResolvingMixin.ResolveSimplePresenter<CheckSumsExcelEditPresenter>(this, ident).BeginOpen();
        }

        private void listView_OnExcelEditR(ICheckSumsView sender, TransferCheckSumsRulesEventArgs args)
        {
            var ident = new CheckSumsExcelEditRIdentifier();
            ident.GroupLink = args.GroupLink.ToInt32(0);
            // Same as listView_OnExcelEdit, but with the R identifier and presenter.
            DomainResolvingMixin.ResolveSimplePresenter<CheckSumsExcelEditRPresenter>(this, ident).BeginOpen();
        }

        private void listView_OnGroupSelected(ICheckSumsView sender, IncludeRulesInGroupEventArgs args)
        {
            // Reads the rules of the chosen group synchronously, on the thread that raised the
            // view event.
            SimpleModel.ReadRules(args.GroupLink);
        }

        /// <summary>
        /// Opens an editor for a new rule, with the frame titled as rule creation.
        /// </summary>
        private void listView_CreateCheckSumRule(ICheckSumsView sender, CreateCheckSumRuleEventArgs args)
        {
            var ruleDataSource = SimpleModel.Outcome.Data.Tables[0];
            var ident = SimpleModel.OutcomeIdentifier as CheckSumsIdentifier;

            ISimplePresenter p = null;
            // Example: GroupLinks [1, 42] opens Editor2 with GroupLink 42, while [3, 42], [1] or a
            // null list fall through to the classic editor. A null list compares as not equal to
            // 2.
            if (args.GroupLinks?.Count == 2 && args.GroupLinks[0] == 1)
            {
                var editor2Ident = new CheckSumsEditor2Identifier()
                {
                    RuleLink = SvodConstants.GetFakeLink(),
                    GroupLink = args.GroupLinks[1],
                    IsCopyLink = true
                };
                // Editor2 gets a new link from GetFakeLink and IsCopyLink set to true.
                p = DomainResolvingMixin.ResolveSimplePresenter<CheckSumsEditor2Presenter>(this, editor2Ident);
            }
            else
            {              
                // The classic editor starts from a new link, a default name, an empty order and
                // the form taken from the current identifier.
                var editorIdent = new CheckSumsEditorIdentifier()
                {
                    RuleLink = SvodConstants.GetFakeLink(),
                    RuleName = "Новое правило",
                    FormLink = ident.FormLink,
                    FormName = ident.Name,
                    Order = "",
                    GroupLinks = args.GroupLinks
                };
                p = DomainResolvingMixin.ResolveSimplePresenter<CheckSumsEditorPresenter>(this, editorIdent);
            }

            p.BeginOpen(null, new ViewContext.OverrideProperties { FrameInfo = new FrameInfo { Text = "Создание правила..." } });
        }

        /// <summary>
        /// Opens the rule editor for an existing rule, with the frame titled as opening a rule.
        /// </summary>
        private void listView_EditCheckSumRule(ICheckSumsView sender, EditCheckSumRuleEventArgs args)
        {
            var ident = SimpleModel.OutcomeIdentifier as CheckSumsIdentifier;
            ISimplePresenter p = null;
            // The RuleName value mode1 picks Editor2, which receives only the rule link; any other
            // value is passed on as the rule name to the classic editor.
            if (args.RuleName == "mode1")
            {
                var editor2Ident = new CheckSumsEditor2Identifier()
                {
                    RuleLink = args.RuleLink
                };
                p = DomainResolvingMixin.ResolveSimplePresenter<CheckSumsEditor2Presenter>(this, editor2Ident);
            }
            else
            {              
                var editorIdent = new CheckSumsEditorIdentifier()
                {
                    RuleLink = args.RuleLink,
                    RuleName = args.RuleName,
                    FormLink = ident.FormLink,
                    FormName = ident.Name,
                    Order = args.Order
                };
                p = DomainResolvingMixin.ResolveSimplePresenter<CheckSumsEditorPresenter>(this, editorIdent);
            }

            p.BeginOpen(null, new ViewContext.OverrideProperties { FrameInfo = new FrameInfo { Text = "Открытие правила..." } });
        }

        /// <summary>
        /// Opens an editor that starts from a copy of an existing rule.
        /// </summary>
        private void listView_CopyCheckSumRule(ICheckSumsView sender, CopyCheckSumRuleEventArgs args)
        {
            // Does nothing unless table 0 of the outcome holds a row whose LINK_RULE equals the
            // source link. The link is compared as a quoted string literal.
            if (SimpleModel.Outcome.Data.Tables[0].Select(string.Format("LINK_RULE='{0}'", args.CopyLink)).Length == 0)
                return;
            var ident = SimpleModel.OutcomeIdentifier as CheckSumsIdentifier;

            ISimplePresenter p = null;
            // For mode1, Editor2 gets the source rule's own link with IsCopyLink set.
            if (args.RuleName == "mode1")
            {                
                var editor2Ident = new CheckSumsEditor2Identifier()
                {
                    RuleLink = args.CopyLink,
                    IsCopyLink = true
                };
                p = DomainResolvingMixin.ResolveSimplePresenter<CheckSumsEditor2Presenter>(this, editor2Ident);
            }
            else
            {
                // The classic editor gets a new link for the copy, the source in CopyLink and the
                // target groups from CopyGroupLinks.
                var editorIdent = new CheckSumsEditorIdentifier()
                {
                    RuleLink = SvodConstants.GetFakeLink(),
                    RuleName = args.RuleName,
                    FormLink = ident.FormLink,
                    FormName = ident.Name,
                    Order = "",
                    CopyLink = args.CopyLink,
                    GroupLinks = args.CopyGroupLinks
                };
                p = DomainResolvingMixin.ResolveSimplePresenter<CheckSumsEditorPresenter>(this, editorIdent);
            }

            p.BeginOpen(null, new ViewContext.OverrideProperties { FrameInfo = new FrameInfo { Text = "Копирование правила..." } });
        }

        private void listView_Import(IBaseImportView sender, BaseSvodImportEventArgs args)
        {
            // The import dialog is opened without any data from the event.
            DomainResolvingMixin.ResolveSimplePresenter<CheckSumsImportPresenter>(this, new FrameContext(FrameType.Dialog)).BeginOpen();
        }

        private void listView_ExportRules(ICheckSumsView sender, ExportCheckSumRulesEventArgs args)
        {
            // With a form link on the identifier the export covers all rules; without one it
            // covers only the entity.
            var mode = SimpleModel.OutcomeIdentifier.FormLink.HasValue ? CheckSumsExportMode.AllRules : CheckSumsExportMode.EntityOnly;
            var exportRulesIdent = new CheckSumsExportIdentifier(mode);
            // The group, form and rule links selected in the view are handed to the export dialog.
            exportRulesIdent.Links = args.GroupLinks;
            exportRulesIdent.FormLinks = args.FormLinks;
            exportRulesIdent.RuleLinks = args.RuleLinks;
            DomainResolvingMixin.ResolveSimplePresenter<CheckSumsExportPresenter>(this, exportRulesIdent, new FrameContext(FrameType.Dialog)).BeginOpen();
        }

        private void listView_ExcludeRulesFromGroup(ICheckSumsView sender, ExcludeRulesFromGroupEventArgs args)
        {
            var groupLink = args.GroupLink;
            List<int> rules = args.RuleLinks;

            // The model changes first and BeginSave stores the change; the list is refreshed by
            // the reload that OnSaved starts.
            SimpleModel.ExcludeRulesFromGroup(groupLink, rules);
            BeginSave();
        }

        private void listView_IncludeRulesInGroup(ICheckSumsView sender, IncludeRulesInGroupEventArgs args)
        {
            var groupLink = args.GroupLink;
            List<int> rules = args.RuleLinks;

            // Same flow as exclusion: change the model, save, then reload from OnSaved.
            SimpleModel.IncludeRulesInGroup(groupLink, rules);
            BeginSave();
        }

        private void listView_ModifyKSGroup(ICheckSumsView sender, ModifyKSGroupEventArgs args)
        {
            // The group's new values come from the event args, both as a row and as Data.
            SimpleModel.ModifyGroup(args.GroupLink, args.ToDataRow(), args.Data);
            BeginSave();
        }

        private void listView_DeleteKSGroup(ICheckSumsView sender, DeleteKSGroupEventArgs args)
        {
            // A save is started only when the model reports that groups were deleted.
            if (SimpleModel.DeleteGroups(args.GroupLinks))
                BeginSave();
        }

        /// <summary>
        /// Moves or copies rules into the group they were dropped on, on a background command, and
        /// then reloads.
        /// </summary>
        private void listView_TransferRules(ICheckSumsView sender, TransferCheckSumsRulesEventArgs args)
        {
            // The values are copied out of args before the background command captures them.
            Int32[] ruleLinks = args.RuleLinks;
            Boolean isSystem = args.IsSystem;
            Boolean isCopy = args.IsCopy;
            int dropGroupLink = args.GroupLink;

            BeginBackgroundCommand("Премещение правил",
                        Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder
                        .FromBackgroundCommand((Core.Multithreading.IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                        {
                            result = null;
                            SimpleModel.TransferRules(bgHandler, ruleLinks, isSystem, isCopy, dropGroupLink);
                            return true;
                        })
                        .OnCompleted(delegate(object sender2, Core.Multithreading.CompleteState e2)
                        {
                            BeginReload();
                        }));
        }

        /// <summary>
        /// Reloading after every save keeps the grid in line with stored data; OnReloading and
        /// OnReloaded keep the current row selected through it.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            BeginReload();
        }

        /// <summary>
        /// Starts the budget selection for a group, picking the presenter and the relation ID by
        /// OnlyBudgets. The current picks are passed as preselected items, and the chosen values
        /// later come back through OnValuesSelected.
        /// </summary>
        void listView_GroupBudgetOrgSelection(ICheckSumsView sender, GroupBudgetOrgSelectionArgs args)
        {
            if (args.OnlyBudgets)
            {
                // Table 0, row 0 gives the group, as in OnValuesSelected.
                int groupLink = (int)args.Data.Tables[0].Rows[0]["LINK_GROUP"];
                var list = new DataTable();
                list.Columns.AddRange(new DataColumn[] { new DataColumn("LINK_BUDGET", typeof(int)), new DataColumn("CODE_BUDGET", typeof(string)) });
                // Deleted rows are skipped first, because their current values cannot be read. The
                // remaining budget-only rows of this group, with a budget code set, become the
                // dictionary's preselected items.
                foreach (var values in args.Data.Tables[1].Rows.Cast<DataRow>()
                    .Where(row => row.RowState != DataRowState.Deleted && Core.Utils.Utils.IsNullOrDBNullOrEmpty(row["CODE_ORGANIZATION"])
                        && !Core.Utils.Utils.IsNullOrDBNullOrEmpty(row["CODE_BUDGET"]) && (int)row["LINK_GROUP"] == groupLink)
                    .Select(row => new object[] { row["LINK_BUDGET"], row["CODE_BUDGET"] }) 
                    .ToArray())
                    list.Rows.Add(values[0], values[1]);

                // The budget dictionary is opened with the SELECT schema, and the GroupBudget
                // context carries args.Data.
                var p = DomainResolvingMixin.ResolveSimplePresenter<DictionaryPresenter>(this, "DICTIONARY_BUDG", new Core.DomainObjects.OutcomeIdentifiers.DictionaryIdentifier { OutcomeSchemaID =  "SELECT" });
                p.BeginSelect(new Core.DomainControllers.Abstract.Select.WinSelectModifyingContext("GroupBudget", this, sender.OutcomeInfo, args.Data), new BudgetDictionaryViewState { SelectedItems = list });             
            }
            else
            {
                // The hierarchy is opened with the SELECT schema for picking budget and
                // organization pairs.
                var p = DomainResolvingMixin.ResolveSimplePresenter<BudgetHierarchyPresenter>(this, new BudgetHierarchyIdentifier { OutcomeSchemaID = "SELECT" });
                int groupLink = (int)args.Data.Tables[0].Rows[0]["LINK_GROUP"];
                // Clone copies only the schema of table 1; ImportRow then copies the non-deleted
                // rows of this group that have both an organization link and a budget link.
                var dt = args.Data.Tables[1].Clone();
                foreach (DataRow row in args.Data.Tables[1].Rows)
                    if (row.RowState != DataRowState.Deleted 
                        && !Core.Utils.Utils.IsNullOrDBNullOrEmpty(row["LINK_ORGANIZATION"]) 
                        && !Core.Utils.Utils.IsNullOrDBNullOrEmpty(row["LINK_BUDGET"])
                        && (int)row["LINK_GROUP"] == groupLink)
                        dt.ImportRow(row);
                p.BeginSelect(new Core.DomainControllers.Abstract.Select.WinSelectModifyingContext("GroupBudgetOrg", this, sender.OutcomeInfo, args.Data), new BudgetHierarchyViewState { SelectedItems = dt });
            }
        }

        /// <summary>
        /// Takes the grid snapshot before the base reload runs, while the view still shows the old
        /// rows.
        /// </summary>
        public override Boolean OnReloading()
        {
            // Each reload overwrites any snapshot taken earlier through SaveActiveGridRows.
            SaveActiveGridRows();          

            return base.OnReloading();
        }

        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            // The snapshot is applied once and then cleared, so a later reload does not reuse
            // stale positions.
            if (ActiveGridRowsAfterReload != null)
            {
                View.SetActiveGridRows(ActiveGridRowsAfterReload);
                ActiveGridRowsAfterReload = null;
            }
        }

        /// <summary>
        /// Public so the current grid position can be stored before a reload; OnReloaded uses the
        /// stored value.
        /// </summary>
        public void SaveActiveGridRows()
        {
            ActiveGridRowsAfterReload = View.GetActiveGridRows();
        }

        /// <summary>
        /// Opens the entity manager presenter in the default frame; it is reached through the
        /// open_entity_manager group operation code.
        /// </summary>
        private void open_entity_manager()
        {
            DomainResolvingMixin.ResolveSimplePresenter<SvodEntityManagerPresenter>(this).BeginOpen();
        }
    }
}
