/*
 * Connects a dictionary view to its model. It subscribes handlers to the view's edit, group
 * operation, export, import, additional data, Excel and file events. It maps each lookup relation
 * ID to the presenter and identifier that should open for it. It reapplies the view-state filter
 * whenever the view opens or reloads. Slow work, such as loading lookup tables, uploading files or
 * copying rules, runs through BeginBackgroundCommand, whose completion and failure callbacks show
 * messages, log errors or reload. The view state captured on open is kept in a field so that a
 * later reload without its own state can reuse it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Timers;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract.Select;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeInfoDescriptions;
using Allabex.Core.DomainObjects.Templates;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Multithreading.AbortableThread;
using Allabex.Core.Utils;
using Allabex.Core.Utils.Diagnostics;
using Allabex.Core.Utils.Reflection;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Notification;
using Allabex.Core.Views.ViewStates;
using Allabex.Presentation.Controls;
using Allabex.Svod.CellConvert;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.CompareChecksums;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.ExportChecksums;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.TemplateList;
using Allabex.Svod.DomainModels.User;
using Allabex.Svod.DomainModels.Users;
using Allabex.Svod.DomainModels.Writer;
using Allabex.Svod.DomainObjects.Enums.Budget;
using Allabex.Svod.DomainObjects.Enums.Checksums;
using Allabex.Svod.DomainObjects.Enums.Dictionary;
using Allabex.Svod.DomainObjects.Enums.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.AddEditCheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Forms;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportLaunch;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Setup;
using Allabex.Svod.DomainObjects.ModelIdentifiers.User;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Way;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Import;
using Allabex.Svod.DomainPresenters.Presenters.Export;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.ExcelReport;
using Allabex.Svod.Utils.SimpleFilters.DataAdapters;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.Constants;
using Allabex.Svod.Views.Constants.CheckSums;
using Allabex.Svod.Views.DataViewer.Filters.Aggregation;
using Allabex.Svod.Views.DataViewer.Filters.Dictionary;
using Allabex.Svod.Views.DataViewer.Filters.Filter;
using Allabex.Svod.Views.Events;
using Allabex.Svod.Views.Events.CheckSums;
using Allabex.Svod.Views.Events.Common;
using Allabex.Svod.Views.Events.Dictionary;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.Events.Setup;
using Allabex.Svod.Views.Events.User;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.User;
using Allabex.Svod.Views.UI.User.Users;
using Allabex.Webservice.Lib.Helpers;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public partial class BaseDictionaryPresenterTemplate<TViewInterface, TModel> : BaseSvodSimplePresenter<TViewInterface, TModel>
        where TViewInterface : IBaseDictionaryView2
        where TModel : BaseDictionaryModel2
    {

        /// <summary>
        /// Attaches this presenter's handlers after the base subscription. Export and Import are
        /// reached through casts, so the view must also implement IBaseExportView and
        /// IBaseImportView, or the cast throws InvalidCastException.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.EditRecord += View_EditRecord;
            View.GroupOperation += OnGroupOperation;
            ((IBaseExportView)View).Export += View_Export;
            ((IBaseImportView)View).Import += View_Import;
            View.LoadAdditionalData += View_LoadAdditionalData;
            View.LoadExcelData += View_LoadExcelData;
            View.LoadFile += View_LoadFile;
            View.SaveFile += View_SaveFile;
        }

        /// <summary>
        /// Mirrors SubscribeToViewEvents in reverse order, removing these handlers before the base
        /// unsubscribes. Each -= must match a += there, or the view keeps a reference to this
        /// presenter through the leftover handler.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.EditRecord -= View_EditRecord;
            View.GroupOperation -= OnGroupOperation;
            ((IBaseExportView)View).Export -= View_Export;
            ((IBaseImportView)View).Import -= View_Import;
            View.LoadAdditionalData -= View_LoadAdditionalData;
            View.LoadExcelData -= View_LoadExcelData;
            View.LoadFile -= View_LoadFile;
            View.SaveFile -= View_SaveFile;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// The type held in Current depends on the relation ID: a DataRow, a Dictionary, a
        /// SerializableDictionary, a List&lt;int&gt;, a NewReportDescription or a value convertible
        /// to int. A payload of the wrong type throws InvalidCastException.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            var relationID = selectingViewArgs.RelationID;
            switch (relationID)
            {
                case "ATTRIBUTE_UNIDICT_TREE":
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter));
                case "ATTRIBUTE_UNIDICT_COLUMN":
                    // The LINK_DICTION column must hold a boxed int for the cast to work. For
                    // example, a row with LINK_DICTION 7 opens UniDictItemSelectPresenter under
                    // entity "UNIDICT_SELECT" with DictionLink 7.
                    var dr = (DataRow)selectingViewArgs.Current;
                    var linkDictionary = (int)dr["LINK_DICTION"];
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), "UNIDICT_SELECT", new UniDictIdentifier() { DictionLink = linkDictionary });
                case "ID_DICTIONARY_DB_SYNC_REPORT_SELECT":
                    // Current is converted with Convert.ToInt32 and wrapped in a one-element list,
                    // so a Current of 15 or "15" gives ObjectLinks [15].
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewArgs.RelationID, new BaseDictionaryIdentifier2() { ObjectLinks = new List<int>(new int[] { Convert.ToInt32(selectingViewArgs.Current) }) });
                case "FORM_LIST":
                    return new SelectablePresenterKey(typeof(BaseTreePresenter), "DICTIONARY_FORM_GROUP");
                case "CHECK_SUMS_SELECT":
                    {
                        var current = (Dictionary<string, object>)selectingViewArgs.Current;
                        var formLink = Convert.ToInt32(current["LINK"]);
                        // The entity ID is null here, and the form's LINK value from the current
                        // record becomes LinkForm.
                        return new SelectablePresenterKey(typeof(CheckSumsSelectPresenter), null, new CheckSumsSelectIdentifier() { LinkForm = formLink });
                    }
                case "UNIDICT_SELECT":
                    {
                        var current = (SerializableDictionary<string, object>)selectingViewArgs.Current;
                        var linkUniDict = Convert.ToInt32(current["LINK_DICTION"]);
                        return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), "UNIDICT_SELECT", new UniDictIdentifier() { DictionLink = linkUniDict });
                    }
                case "ID_ORGANIZATION_MERGING":
                    var id = (List<int>)selectingViewArgs.Current;
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "ID_ORGANIZATION_MERGING", new BaseDictionaryIdentifier2 { ObjectLinks = id });
                case "SHOW_USER_TEMPLATES":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "SVOD_USER_TEMPLATE_LIST");
                case "ID_REPORT_FORM_ATTRIBUTES":
                    var reportForm = (NewReportDescription)selectingViewArgs.Current;
                    // The report description is passed to the opened presenter inside
                    // AdditionalParams under the key "REPORT_FORM".
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewArgs.RelationID, new BaseDictionaryIdentifier2() { AdditionalParams = new SerializableDictionary<string, object> { { "REPORT_FORM", reportForm } } });
                default:
                    // Any relation ID not listed above opens a generic dictionary presenter, with
                    // the relation ID itself as the entity ID.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewArgs.RelationID);
            }
        }

        /// <summary>
        /// The state is saved and the filter is applied before base.OnOpened runs, so the model is
        /// already filtered when the base logic executes.
        /// </summary>
        public override void OnOpened(IViewState viewState)
        {
            m_openViewState = viewState;
            SimpleModel.TryApplyViewStateFilter(viewState);
            base.OnOpened(viewState);
        }

        public override void OnReloaded(Object sender, ReloadCompleteEventArgs args)
        {
            // A reload that brings no view state of its own falls back to the state from opening,
            // so the opening filter is applied again.
            var viewState = args.ViewState ?? m_openViewState;
            SimpleModel.TryApplyViewStateFilter(viewState);
            base.OnReloaded(sender, args);
        }

        /// <summary>
        /// Can be called without a presenter instance. It resolves the presenter for the given data
        /// source and entity ID, then reloads it only if its model already has an Outcome.
        /// </summary>
        public static void TryReloadOpenedPresenter(DataSource dataSource, string entityId)
        {
            var presenter = DomainProvider.ResolvePresenter<BaseDictionaryPresenter2>(dataSource, entityId);
            if (presenter.SimpleModel != null && presenter.SimpleModel.Outcome != null)
            {
                // переоткрываемся только если она уже создана
                var overrideProps = new ViewContext.OverrideProperties
                {
                    ViewShowMode = ViewShowMode.Inline
                };                
                // The override properties make this reload use the Inline show mode.
                presenter.BeginReload(overrideProps);
            }
        }
        
        /// <summary>
        /// Set in OnOpened and read in OnReloaded as the fallback view state.
        /// </summary>
        private IViewState m_openViewState;

        /// <summary>
        /// Copies the listed rules from the source form into the destination form in the
        /// background. destinationFormName is used only in the progress and result messages. The
        /// handler sets result to null and returns true; success shows an information box, and
        /// failure is shown and logged.
        /// </summary>
        private void CopyKSRules(int destinationFormLink, string destinationFormName, int sourceFormLink, List<int> rules)
        {
            BeginBackgroundCommand(string.Format("Копирование правил в форму {0}...", destinationFormName), new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
            {
                result = null;

                SaveDataModel.CopyInsideKSRules(DataSource, sourceFormLink, destinationFormLink, rules);
                return true;
            })
            .OnCompleted((s3, e3) =>
            {
                ChooseBox.Show(string.Format("Правила успешно скопированы в форму {0}", destinationFormName), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
            })
            .OnFailed((s2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));
        }

        /// <summary>
        /// Timestamps are cached per data code in SimpleModel.TimeStamps. The stored value is read
        /// on the calling thread before the background work starts, passed to the loader, and then
        /// replaced by the timestamp the load returns. The loaded DataSet goes back through
        /// args.Data, not through the result out parameter.
        /// </summary>
        private void View_LoadAdditionalData(IBaseDictionaryView2 sender, LoadAdditionalDataEventArgs args)
        {
            String timeStamp = null;

            TModel model = this.SimpleModel;
            if (model.TimeStamps.ContainsKey(args.Code))
            {
                timeStamp = this.SimpleModel.TimeStamps[args.Code];
            }

            BeginBackgroundCommand("Получение данных...", new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;
                DataSet data = new DataSet();
                // Only these two fixed codes fill the DataSet in this switch. Any other code
                // leaves it empty unless it starts with the UNIDICT_ITEM prefix checked below.
                switch (args.Code)
                {
                    case "DICTIONARY_BUDG_TYPE":
                        KeyValuePair<string, DataTable> pair = LoadDataModel.GetBudgetTypesDictionary(DataSource, timeStamp);
                        // For budget types, the model returns the new timestamp as the pair's key
                        // and the table as its value.
                        timeStamp = pair.Key;
                        data.Tables.Add(pair.Value);
                        break;
                    case "DICTIONARY_UCHR_TYPE":
                        DataTable table = LoadDataModel.GetOrganizationsTypesDictionary(DataSource, timeStamp);
                        data.Tables.Add(table);
                        // For organization types, the timestamp is read from the returned table
                        // with CacheUtils.TryGetTimeStamp.
                        timeStamp = CacheUtils.TryGetTimeStamp(table);
                        break;
                }
                // The prefix check ignores case, but Replace is case-sensitive, so the number
                // parses only when the prefix is written in upper case. For example,
                // "UNIDICT_ITEM12" loads dictionary 12.
                if (args.Code.StartsWith("UNIDICT_ITEM", StringComparison.InvariantCultureIgnoreCase))
                {
                    var linkUnidict = System.Convert.ToInt32(args.Code.Replace("UNIDICT_ITEM", string.Empty));
                    var dataTemp = UniDictModel.LoadDictionary(DataSource, SimpleModel.Dictionaries, linkUnidict);
                    // This replaces the whole DataSet. timeStamp is not changed on this path, so
                    // the previously stored value is written back as it was.
                    data = dataTemp;
                }

                // Only a non-empty timestamp is stored. It is added for a new code and overwrites
                // the value for an existing one.
                if (!string.IsNullOrEmpty(timeStamp))
                {
                    if (!this.SimpleModel.TimeStamps.ContainsKey(args.Code))
                    {
                        this.SimpleModel.TimeStamps.Add(args.Code, timeStamp);
                    }
                    else
                    {
                        this.SimpleModel.TimeStamps[args.Code] = timeStamp;
                    }
                }
                args.Data = data;

                return true;
            })
            .OnFailed((sender2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));
        }

        /// <summary>
        /// Delegates to the shared helper and passes BaseDictionaryModel2.GetFile as the function
        /// that fetches the file.
        /// </summary>
        private void View_LoadFile(IBaseSvodView sender, LoadFileEventArgs args)
        {
            BaseSvodPresenterUtils.LoadFile(this, sender, args, BaseDictionaryModel2.GetFile);
        }

        /// <summary>
        /// Returns at once when no paths are given. Paths that no longer exist are skipped without
        /// any message. For each existing file, a new file row is created in the model, and its
        /// LINK_FILE value is used as the target of the upload.
        /// </summary>
        private void View_SaveFile(IBaseDictionaryView2 sender, SaveFileEventArgs args)
        {
            if (args.FilePathes == null || args.FilePathes.Count == 0) return;

            SvodSaveResult saveResult = null;

            BeginBackgroundCommand(string.Format("Сохранение файлов..."), new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;
                foreach (string pathString in args.FilePathes)
                {
                    if (File.Exists(pathString))
                    {
                        FileInfo info = new FileInfo(pathString);
                        DataRow newRow = SimpleModel.CreateNewFile(info);

                        var tempResult = SaveDataModel.UploadFileToBase(DataSource, (int)newRow["LINK_FILE"], info);
                        // A null result or an ErrorID of 0 counts as a successful upload, and
                        // nothing is collected for it.
                        if (tempResult == null || tempResult.ErrorID == 0) continue;

                        // The first failed result becomes the collected result, and later failures
                        // add their report tables to it.
                        if (saveResult == null)
                        {
                            saveResult = tempResult;
                        }
                        else
                        {
                            if (tempResult.ReportOutputTable == null) continue;
                            if (saveResult.ReportOutputTable == null)
                            {
                                saveResult.ReportOutputTable = tempResult.ReportOutputTable;
                            }
                            else
                            {
                                // Merge with preserveChanges true keeps the rows already
                                // collected, and MissingSchemaAction.Ignore drops any columns that
                                // the first table does not have.
                                saveResult.ReportOutputTable.Merge(tempResult.ReportOutputTable, true, MissingSchemaAction.Ignore);
                            }
                        }
                    }                    
                }

                return true;
            })
            .OnCompleted((s3, e3) =>
            {
                // A non-null saveResult means at least one upload returned a non-zero ErrorID.
                if (saveResult != null)
                {
                    ChooseBox.Show("Не удалось сохранить часть файлов", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                }
                BeginReload();
            })
            .OnFailed((s3, e3) =>
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
                // The view also reloads after an exception, so it shows the files that were
                // uploaded before the failure.
                BeginReload();
            }));
        }

        /// <summary>
        /// Does nothing for a null timer. Otherwise it stops the timer, detaches timer_Elapsed, and
        /// then disposes it.
        /// </summary>
        private void KillTimer(System.Timers.Timer timer)
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= timer_Elapsed;
                timer.Dispose();
            }
        }
    }
}
