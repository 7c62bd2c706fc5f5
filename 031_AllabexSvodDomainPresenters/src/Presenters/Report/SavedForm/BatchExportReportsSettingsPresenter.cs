/*
 * Presents the settings of a batch report export, keeping in its model a table of chosen forms, a
 * table of allowed export formats for each form code, print settings for each form and a
 * budget/organization tree. Forms picked in the report-structure dictionary are added once per
 * CODE. A background command then loads each new form's EOD formats, keeps the enabled ones,
 * appends an internal-format row and stores the table under the form code. Print options come back
 * from a modal dialog as a table that replaces any earlier table with the same form code. When the
 * view asks for a budget tree version, the presenter loads the versions and the tree in the
 * background, checks the rows already in the model's BudgetTree and returns everything through
 * AfterLoadBudgetTree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using System.Data;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Класс презентера настроек массового выгрузки отчётов.
    /// </summary>
    public class BatchExportReportsSettingsPresenter : SimplePresenter<IBatchExportReportsSettingsView, BatchExportReportsSettingsModel>
    {
        /// <summary>
        /// Attaches the version-load handler after the base subscriptions.
        /// UnsubscribeFromViewEvents detaches it before the base teardown, mirroring this order.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.LoadBudgetHierarchyVersion += View_LoadBudgetHierarchyVersion;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadBudgetHierarchyVersion -= View_LoadBudgetHierarchyVersion;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Maps the selection relation to the presenter that serves it. REPORT_GENERATOR opens the
        /// report-structure dictionary. PRINT_OPTIONS opens print options for the current item in a
        /// modal frame, and the cast requires that item to be a SavedFormOpenInfo. Any other
        /// relation yields null.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case RelationIDs.Svod.REPORT_GENERATOR:
                    return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter), selectingViewArgs.RelationID);

                case RelationIDs.Svod.PRINT_OPTIONS:
                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter),
                                                  RelationIDs.Svod.PRINT_OPTIONS,
                                                  new PrintOptionsIdentifier(new List<SavedFormOpenInfo> { (SavedFormOpenInfo)selectingViewArgs.Current })
                                                  {
                                                      // Detail mode applies to the one form wrapped in the
                                                      // list above.
                                                      Mode = PrintOptionsMode.Detail
                                                  },
                                                  new FrameContext(FrameType.Modal)
                                                  {
                                                      FrameInfo = new FrameInfo { Text = "Настройки печати " }
                                                  });
                default:
                    return null;
            }
        }

        /// <summary>
        /// Applies values returned from a selection dialog to the model according to the relation,
        /// then passes them on to the base handler for every relation, including unknown ones.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case RelationIDs.Svod.REPORT_GENERATOR:
                    // Collects only the rows created in this call, so the background step loads
                    // formats just for them and not for forms that were already present.
                    List<DataRow> addedForms = new List<DataRow>();
                    foreach (SerializableDictionary<string> selectedValue in selectedValues)
                    {
                        // A selected form is skipped when a row with the same CODE already exists.
                        // For example, selecting codes A and B while A is already in the table
                        // adds only B. The code is placed into the filter as a quoted literal.
                        if (this.SimpleModel.Forms.Select(string.Format("[{0}] = '{1}' ", FieldNames.CODE, selectedValue[FieldNames.CODE])).Length == 0)
                        {
                            DataRow newForm = this.SimpleModel.Forms.NewRow();

                            foreach (KeyValuePair<string, object> keyValuePair in selectedValue)
                            {
                                // Keys of the selected entry with no matching column are ignored,
                                // so extra dictionary fields do not cause an error on assignment.
                                if (newForm.Table.Columns.Contains(keyValuePair.Key))
                                {
                                    newForm[keyValuePair.Key] = keyValuePair.Value;
                                }
                            }
                            this.SimpleModel.Forms.Rows.Add(newForm);
                            addedForms.Add(newForm);
                            newForm.EndEdit();
                        }
                    }



                    // Format loading starts only after every row has been added. The lambda
                    // captures addedForms, so it works on exactly the forms added above; if none
                    // were added, the command still runs but its loop does nothing.
                    BeginBackgroundCommand("Загрузка форматов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                                                                                                {
                                                                                                    foreach (var newForm in addedForms)
                                                                                                    {
                                                                                                        // LINK_FORM is unboxed to int, so it must hold an
                                                                                                        // int value. The form's formats are read from the
                                                                                                        // first table of the result.
                                                                                                        DataTable formats = LoadDataModel2.GetFormEodFormats(bghandler, (int)newForm[FieldNames.LINK_FORM], new LoadDataContext2(DataSource)).Tables[0];
                                                                                                        DataRow[] formatsWithabled = formats.Select("[IS_DISABLE] = 0").ToArray();
                                                                                                        // When no format is enabled, an empty clone of the
                                                                                                        // schema is used instead, so the internal-format row
                                                                                                        // below can still be added.
                                                                                                        DataTable elligibleFormats = formatsWithabled.Length > 0
                                                                                                            ? formatsWithabled.CopyToDataTable()
                                                                                                            : formats.Clone();

                                                                                                        //Добавляем форматы ЭОД, не поддерживающие сторонние форматы
                                                                                                        formatsWithabled = elligibleFormats.Select(string.Format("[{0}] = {1}", FieldNames.TYPE_FORMAT, (byte)DomainObjects.Constants.EodFormat.MinfinAsync));
                                                                                                        // If any enabled format has the MinfinAsync type,
                                                                                                        // the form's export format is set to that single
                                                                                                        // type along with its display text. Otherwise the
                                                                                                        // EXPORT_FORMAT columns keep whatever the selection
                                                                                                        // put there.
                                                                                                        if (formatsWithabled.Length > 0)
                                                                                                        {
                                                                                                            newForm[FieldNames.EXPORT_FORMAT] = new List<byte> { (byte)DomainObjects.Constants.EodFormat.MinfinAsync };
                                                                                                            newForm[FieldNames.EXPORT_FORMAT_STR] = "Минфин";
                                                                                                        }

                                                                                                        //Добавляем формат "СВОд":
                                                                                                        var formatRow = elligibleFormats.NewRow();

                                                                                                        formatRow[FieldNames.LINK_EXCHANGE_FORMAT] = SvodConstants.GetFakeLink();
                                                                                                        formatRow[FieldNames.CODE] = "internal_format";
                                                                                                        formatRow[FieldNames.BEGIN_DATE] = new DateTime(2000, 1, 1);
                                                                                                        formatRow[FieldNames.TYPE_ENGINE] = (byte)DomainObjects.Constants.EngineType.Sql;
                                                                                                        formatRow[FieldNames.TYPE_OBJECT] = (byte)DomainObjects.Constants.FormatObjectType.NoExchange;
                                                                                                        formatRow[FieldNames.TYPE_FORMAT] = (byte)SavedFormExportFormatType.InternalFormat;
                                                                                                        formatRow[FieldNames.IS_DISABLE] = false;
                                                                                                        formatRow[FieldNames.IS_EXPORT] = true;
                                                                                                        formatRow[FieldNames.NOTE] = EnumUtils.GetEnumDescription(SavedFormExportFormatType.InternalFormat);

                                                                                                        elligibleFormats.Rows.Add(formatRow);

                                                                                                        // Tables are keyed by the form code as a string, so
                                                                                                        // a later load for the same code overwrites the
                                                                                                        // earlier table.
                                                                                                        this.SimpleModel.ExportFormats[newForm[FieldNames.CODE].ToString()] = elligibleFormats;
                                                                                                    }
                                                                                                    result = null;
                                                                                                    return true;
                                                                                                })
                            .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при настройке формы", e))
                            );
                    break;
                case RelationIDs.Svod.PRINT_OPTIONS:
                    // The print-options dialog returns its settings as a DataTable in the DATA
                    // entry of the first selected value. The table is renamed to the current
                    // form's code, so PrintSettings holds one table per form.
                    DataTable details = (DataTable)(selectedValues[0])["DATA"];
                    string formCode = ((SavedFormOpenInfo)modifyingContext.Current).FormCode;
                    details.TableName = formCode;

                    // A DataSet cannot hold two tables with the same name, so any earlier table
                    // for this form is removed first. A copy is added so that the model's table is
                    // separate from the one the dialog returned.
                    if (this.SimpleModel.PrintSettings.Tables.Contains(details.TableName))
                    {
                        this.SimpleModel.PrintSettings.Tables.Remove(details.TableName);
                    }
                    this.SimpleModel.PrintSettings.Tables.Add(details.Copy());

                    break;
                default:
                    break;
            }
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

        /// <summary>
        /// Loads the list of budget tree versions, then the tree for the requested version, on a
        /// background thread and returns both to the view. A requested link of 0 means the newest
        /// version.
        /// </summary>
        private void View_LoadBudgetHierarchyVersion(IBatchExportReportsSettingsView sender, LoadBudgetHierarchyVersionEventArgs args)
        {
            // These are declared outside the lambda so the completion callback can read what the
            // background work produced.
            DataTable versions = null;
            DataTable tree = null;
            int? versionLink = args.VersionLink;

            BeginBackgroundCommand("Загрузка дерева организаций и бюджетов...",
                                   BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                                                                                     {
                                                                                         result = null;
                                                                                         versions = LoadDataModel2.GetBudgetTreeVersionsList(bghandler, new LoadDataContext2(DataSource));

                                                                                         DateTime? currentDate = default(DateTime?);
                                                                                         // For 0 the version with the latest DATE is chosen;
                                                                                         // of two versions, the one with the later DATE
                                                                                         // supplies LINK_HISTORY and the date. If there are
                                                                                         // no versions, versionLink stays 0 and currentDate
                                                                                         // stays null.
                                                                                         if (versionLink == 0)
                                                                                         {
                                                                                             if (versions.Rows.Count > 0)
                                                                                             {
                                                                                                 DataRow firstVersion = versions.Select(string.Empty, "[DATE] DESC").First();
                                                                                                 versionLink = (int)firstVersion[SvodConstants.BudgetTreeVersionsList.FieldNames.LINK_HISTORY];
                                                                                                 currentDate = (DateTime)firstVersion[SvodConstants.BudgetTreeVersionsList.FieldNames.DATE];
                                                                                             }
                                                                                         }
                                                                                         else
                                                                                         {
                                                                                             // For a given link, only its date is looked up. An
                                                                                             // unknown link leaves currentDate null.
                                                                                             var versionRows = versions.Select(string.Format("[{0}] = {1}", SvodConstants.BudgetTreeVersionsList.FieldNames.LINK_HISTORY, versionLink));
                                                                                             if (versionRows.Length > 0)
                                                                                             {
                                                                                                 currentDate = (DateTime)versionRows[0][SvodConstants.BudgetTreeVersionsList.FieldNames.DATE];
                                                                                             }
                                                                                         }

                                                                                         // The tree is built only when a version date was
                                                                                         // found; otherwise tree stays null.
                                                                                         if (currentDate.HasValue)
                                                                                         {
                                                                                             // Administrators and other users get the tree for
                                                                                             // the same version from different loaders.
                                                                                             tree = SvodApplication.CurrentUser.IsAdministrator
                                                                                                        ? LoadDataModel2.GetBudgetTreeForAdmin(bghandler, versionLink.Value, new LoadDataContext2(DataSource))
                                                                                                        : LoadDataModel2.GetBudgetTreeForUser(bghandler, versionLink.Value, new LoadDataContext2(DataSource));

                                                                                             // The raw tree is joined with the budget,
                                                                                             // organization and organization-type dictionaries.
                                                                                             // Organizations are loaded as of the version's date.
                                                                                             tree = BudgetHierarchyModel2.ConfigureVersionsTable(bghandler,
                                                                                                                                                   DataSource,
                                                                                                                                                   tree,
                                                                                                                                                   LoadDataModel2.GetDictBudgets(bghandler, null, new LoadDataContext2(DataSource)),
                                                                                                                                                    LoadDataModel2.GetDictOrganizations(bghandler, null, currentDate, new LoadDataContext2(DataSource)),
                                                                                                                                                    LoadDataModel2.GetDictOrgTypes(bghandler, null, new LoadDataContext2((DataSource))));
                                                                                         }

                                                                                         // Adds the boolean CHECKED column that carries each
                                                                                         // row's selection state.
                                                                                         DataSetUtils.AddColumn(tree, "CHECKED", typeof(bool));

                                                                                         if (tree != null)
                                                                                         {
                                                                                             foreach (DataRow treeRow in tree.Rows)
                                                                                             {
                                                                                                 // Each row starts unchecked. Only rows with both a
                                                                                                 // budget link and an organization link can be
                                                                                                 // checked, and they are checked when the model's
                                                                                                 // BudgetTree already holds that pair. For example,
                                                                                                 // budget 5 with organization 12 is checked if
                                                                                                 // BudgetTree has a row with those two links.
                                                                                                 treeRow["CHECKED"] = false;

                                                                                                 if (!treeRow[BudgetHierarchyModel2.FieldNames.LINK_BUDGET].IsNullOrDBNullOrEmpty() &&
                                                                                                     !treeRow[BudgetHierarchyModel2.FieldNames.LINK_ORGANIZATION].IsNullOrDBNullOrEmpty())
                                                                                                 {
                                                                                                     treeRow["CHECKED"] = SimpleModel.BudgetTree.Select(string.Format("[{0}]={1} AND [{2}]={3}",
                                                                                                                                                                                                               BudgetHierarchyModel2.FieldNames.LINK_BUDGET, treeRow[BudgetHierarchyModel2.FieldNames.LINK_BUDGET],
                                                                                                                                                                                                               BudgetHierarchyModel2.FieldNames.LINK_ORGANIZATION, treeRow[BudgetHierarchyModel2.FieldNames.LINK_ORGANIZATION])).Length > 0;
                                                                                                 }

                                                                                                 treeRow.EndEdit();
                                                                                             }
                                                                                         }

                                                                                         return true;
                                                                                     })
                                                            .OnCompleted((s, e) =>
                                                                             {
                                                                                 // The view may be closed while loading is in
                                                                                 // progress, and the result is then dropped. The
                                                                                 // version link passed on is the resolved one, so a
                                                                                 // request for 0 returns the newest version's link.
                                                                                 if (!this.ViewContext.IsDisposed)
                                                                                 {
                                                                                     sender.AfterLoadBudgetTree(versions, tree, versionLink.Value);
                                                                                 }
                                                                             })
                                                            .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при построении дерева организаций и бюджетов", e)));
        }
    }
}
