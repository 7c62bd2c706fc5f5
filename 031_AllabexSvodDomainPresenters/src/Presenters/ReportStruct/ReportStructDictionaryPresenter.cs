/*
 * Presenter for the report-form dictionary. It sends each selection relation to a matching
 * presenter, runs named group operations in the background, and reacts to save results.
 * GetSelectablePresenterKey chooses the presenter for a relation, and OnValuesSelected handles the
 * values that come back, so both must agree on relation IDs and on which fields they read from the
 * current row. OnSaved and the save it restarts share the SimpleModel.ForceDelete flag. Export,
 * import and the frame caption plug into the inherited dictionary template.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Multithreading;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;

using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.ReportStruct;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Utils;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.EOD.Models;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;

namespace Allabex.Svod.DomainPresenters.Presenters.ReportStruct
{
    public class ReportStructDictionaryPresenter : BaseDictionaryPresenterTemplate<IReportStructDictionaryView, ReportStructDictionaryModel>
    {
        /// <summary>
        /// Any relation other than the two handled returns null, so no presenter is chosen for it.
        /// FORM_LIST opens another instance of this same presenter type.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case ReportStructDictionaryViewSelectRelations.FORM_LIST:
                    return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));
                case ReportStructDictionaryViewSelectRelations.CHECK_SUMS_SELECT:
                    // The current row arrives as a string-keyed dictionary, and its LINK value is
                    // passed as LinkForm in the check-sum selector identifier. A row with no LINK
                    // key throws a KeyNotFoundException here.
                    int link = Convert.ToInt32(((IDictionary<string, object>)selectingViewArgs.Current)["LINK"]);
                    return new SelectablePresenterKey(typeof(CheckSumsSelectPresenter), null, new CheckSumsSelectIdentifier { LinkForm = link }, null);
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Operation codes are matched as exact strings. Any other code falls through to the
        /// template's own handling.
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
             switch (args.OperationCode)
            {
                case "CREATE_OBJECT_BPMS":
                    BeginBackgroundCommand("Создание объектов для бизнес-процессов", BghInViewContextBuilder
                        .FromBackgroundCommand((IBackgroundHandler bghandler, out object result,
                        object[] arg) =>
                        {
                            // The lambda must assign the out result before it returns, and null is
                            // used because nothing is handed back. Failures go to the OnFailed
                            // handler, which saves and shows the error message.
                            result = null;
                            this.SimpleModel.CreateObjectBpms(bghandler, args.ObjectLinks);
                            return true;
                        })
                        .OnFailed((s, e) =>
                        {
                            DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
                        }));
                    break;
                case "SYNC_FORMS":
                    // Each export flag is read from the operation's additional values and defaults
                    // to false when absent. The unidict mode defaults to ExportUNIDICT and is
                    // narrowed to a byte, so a value outside 0 to 255 makes Convert.ToByte throw
                    // an OverflowException.
                    ReportStructTasks.SyncForms(this, 
                        args.ObjectLinks,
                        Convert.ToBoolean(args.GetAdditional<bool>("exportform", false)),
                        Convert.ToByte(args.GetAdditional<int>("exportunidictmode", (int)Allabex.Svod.Utils.Enums.ExportUniDictMode.ExportUNIDICT)),
                        Convert.ToBoolean(args.GetAdditional<bool>("exportks", false)),
                        Convert.ToBoolean(args.GetAdditional<bool>("exporteod", false)),
                        Convert.ToBoolean(args.GetAdditional<bool>("closeform", false)),
                        Convert.ToBoolean(args.GetAdditional<bool>("periodform", false)));
                    break;

                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case ReportStructDictionaryViewSelectRelations.CHECK_SUMS_SELECT:
                    // Each selected check-sum row contributes its LINK_RULE through a direct cast,
                    // so that column must hold a boxed int. An empty selection gives null instead
                    // of an empty list, and CopyKSRules receives that null unchanged.
                    List<int> rules = selectedValues.Count > 0 ? selectedValues.Select(i => (int)i["LINK_RULE"]).ToList() : null;
                    // The same current row supplies both ends of the copy: LINK_FORM is the
                    // destination, LINK is the source form, and NAME is used in the messages shown
                    // to the user.
                    int destinationFormLink = Convert.ToInt32(((IDictionary<string, object>)modifyingContext.Current)["LINK_FORM"]);
                    string destinationFormName = ((IDictionary<string, object>)modifyingContext.Current)["NAME"].ToString();
                    int sourceFormLink = Convert.ToInt32(((IDictionary<string, object>)modifyingContext.Current)["LINK"]);
                    CopyKSRules(destinationFormLink, destinationFormName, sourceFormLink, rules);
                    break;
            }
            // This runs for every relation, including CHECK_SUMS_SELECT, after the copy command
            // has been started.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// Copies the chosen check-sum rules from sourceFormLink into destinationFormLink as a
        /// background command, using SaveDataModel.CopyInsideKSRules with this presenter's
        /// DataSource. The form name appears only in the progress caption and the result messages.
        /// </summary>
        private void CopyKSRules(int destinationFormLink, string destinationFormName, int sourceFormLink, List<int> rules)
        {
            BeginBackgroundCommand(String.Format("Копирование правил в форму {0}...", destinationFormName),
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    result = null;
                    SaveDataModel.CopyInsideKSRules(bgHandler, this.DataSource, sourceFormLink, destinationFormLink, rules);
                    return true;
                })
                .OnCompleted((s, e) =>
                {
                    // The confirmation box is shown only on completion, so a failed copy shows the
                    // error instead.
                    ChooseBox.Show(String.Format("Правила успешно скопированы в форму {0}", destinationFormName), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Pencil);
                })
                .OnFailed((s, e) =>
                {
                    DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
                })
                );
        }

        /// <summary>
        /// ForceDelete is cleared before the result goes to the base handler, so each save starts
        /// without it unless the branch below sets it again.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            this.SimpleModel.ForceDelete = false;
            base.OnSaved(sender, args);
            SvodSaveResult result = (SvodSaveResult)args.SaveResult;
            // Nothing happens after a save without errors or when the result has no report output
            // table.
            if (result.ErrorID != SvodSaveResult.InternalErrors.NoErrors && result.ReportOutputTable != null)
            {
                // Only output rows whose ERROR column equals -101 count here, and deletion is
                // offered only to administrators who confirm the prompt.
                DataRow[] rows = result.ReportOutputTable.Select(String.Format("[ERROR] = -101"));
                if (rows.Length > 0 && SvodApplication.CurrentUser.IsAdministrator)
                    if (ChooseBox.Show("Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
                    {
                        // Each flagged row names the record it refers to in link_error. Rows where
                        // that value is null, DBNull or empty are skipped, and a link the model
                        // cannot find is ignored.
                        foreach (DataRow row in rows)
                            if (!Core.Utils.Utils.IsNullOrDBNullOrEmpty(row["link_error"]))
                            {
                                DataRow record = this.SimpleModel.GetRecord(Convert.ToInt32(row["link_error"]));
                                if (record != null)
                                    record.Delete();
                            }
                        // After the records are marked deleted, the save is started again with
                        // ForceDelete set. OnSaved clears the flag at its start whenever it runs.
                        this.SimpleModel.ForceDelete = true;
                        this.BeginSave();
                    }
            }
        }

        #region OnExport

        /// <summary>
        /// Opens the export presenter in a view frame for the items checked in the dictionary. This
        /// presenter does no export work itself.
        /// </summary>
        public override void OnExport(BaseSvodExportEventArgs args)
        {
            var presenter = this.ResolveSimplePresenter<ReportFormExportPresenter>(new ReportFormExportIdentifier { Links = args.CheckedItems }, new FrameContext(Core.Views.Abstract.Frame.FrameType.View));
            presenter.BeginOpen();
        }
        #endregion

        #region OnImport

        /// <summary>
        /// Unlike export, import passes no identifier, so the import presenter opens with no
        /// preselected forms.
        /// </summary>
        public override void OnImport(BaseSvodImportEventArgs args)
        {
            var presenter = this.ResolveSimplePresenter<ReportFormImportPresenter>(new FrameContext(Core.Views.Abstract.Frame.FrameType.View));
            presenter.BeginOpen();
        }
        #endregion

        /// <summary>
        /// The caption and icon returned by the base override are replaced only when it supplies
        /// FrameInfo. A null FrameInfo is returned untouched.
        /// </summary>
        public override Core.Views.Abstract.ViewContext.ViewContext.OverrideProperties GetViewContextOverride(Core.Views.Abstract.Frame.ViewContextIdentifier viewContextID,
            Core.DomainControllers.Abstract.Presenters.PresenterCommandType presenterCommandType)
        {
            var result = base.GetViewContextOverride(viewContextID, presenterCommandType);

            if (result.FrameInfo != null)
            {
                result.FrameInfo.Text = "Конструктор форм";
                result.FrameInfo.Icon = ResourceProvider.LoadIconFromImage("design");
            }

            return result;
        }
    }
}
