/*
 * Serves a modal dictionary view that covers several kinds of dictionaries, told apart by the
 * model's entity ID. It builds the loading message from that ID and routes view commands by event
 * name. Synchronization runs as a background command whose callbacks are tied to the view, export
 * runs directly, and import and edit open other presenters. For value selection, it chooses the
 * selecting presenter by relation ID, copies the chosen values into the current data row, and then
 * passes the selection on to the view.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Collections;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Core.Utils;
using System.Collections.Generic;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.UI.Abstract;
using System.Data;
using System;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    /// <summary>
    /// Презентер универсального справочника.
    /// </summary>
    [KnownViewContext(FrameType.Modal)]
    public class DictionaryPresenter<TViewInterface> : BaseSvodSimplePresenter<TViewInterface, DictionaryModel>
                                                       where TViewInterface : IView
    {
        #region Свойства

        /// <summary>
        /// Создает текст сообщения выполнения операции внутри фонового процесса.
        /// </summary>
        /// <param name="messageType">Тип сообщения выполняемой операции.</param>
        /// <param name="error">Объект ошибки, в случае ее возникновения.</param>
        /// <returns>
        /// Текст сообщения.
        /// </returns>
        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
        {
            // Stays empty when the entity ID matches none of the cases below, so the Prepare
            // message then ends with just a line break and no object name.
            String Obj = String.Empty;

            // The safe string of the entity ID picks the genitive noun naming what the dictionary
            // holds; matching is exact and case-sensitive, as for any C# string switch.
            switch (SimpleModel.EntityID.ToSafeString())
            {
                case "DICTIONARY_UCHR":
                    Obj = "организаций";
                    break;
                case "DICTIONARY_UCHR_TYPE":
                    Obj = "типов организаций";
                    break;
                case "DICTIONARY_BUDG":
                    Obj = "бюджетов";
                    break;
                case "DICTIONARY_BUDG_TYPE":
                    Obj = "типов бюджетов";
                    break;
                case "DICTIONARY_POST":
                    Obj = "должностей";
                    break;
                case "DICTIONARY_FORM_GROUP":
                    Obj = "форм";
                    break;
                case "DICTIONARY_ATTRIBUTE":
                        Obj = "атрибутов";
                    break;
                case "DICTIONARY_SUBJECT_RF":
                    Obj = "кодов регионов";
                    break;
            }

            // Only Prepare gets the custom text; every other message type, and any error text,
            // comes from the base presenter.
            switch (messageType)
            {
                case BackgroundMessageType.Prepare:
                    // For DICTIONARY_BUDG the Prepare message has two lines: "Загрузка
                    // справочника" and then "бюджетов...".
                    return String.Format("Загрузка справочника{0}{1}...", Environment.NewLine, Obj);
            }
            return base.GetBackgroundMessage(messageType, error);
        }

        #endregion Свойства

        #region Методы

        /// <summary>
        /// Dispatches view commands by event name; any name not listed goes to the base handler, so
        /// a new command must get its case before the default branch.
        /// </summary>
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "SYNCHRONIZE":
                    {
                        string msg = "Синхронизация с универсальным справочником...";

                        // The work delegate calls SynchronizeWithUniDict on this presenter's data
                        // source, sets the output result to null and returns true.
                        var syncBG = new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                            {
                                BaseDictionaryModel2.SynchronizeWithUniDict(this.DataSource);
                                result = null;
                                return true;
                            }
                        );

                        // The builder wraps the command so that its completion, failure and
                        // progress callbacks run in the view context.
                        var bld = new Core.DomainControllers.Abstract.Multithreading.BackgroundHandlerInViewContextBuilder(syncBG);

                        var syncBGEnC = new OnCompletedCommand((sender2, completeState) =>
                            {
                                // Logic errors are shown only after a successful run, only when
                                // the view implements IBaseSvodView, and only when the handler's
                                // Result is a SvodSaveResult; otherwise nothing is displayed.
                                if (completeState == CompleteState.Success)
                                {
                                    var svodView = View as IBaseSvodView;
                                    if (svodView != null)
                                    {
                                        SvodSaveResult serverResult = ((IBackgroundHandler)sender2).Result as SvodSaveResult;
                                        if (serverResult != null)
                                            svodView.ShowLogicErrors(serverResult);
                                    }
                                }
                            }
                        );


                        // The callbacks are chained on the builder before it is handed over. A
                        // failure is shown and logged through ErrorHelper with the exception
                        // message, and progress goes to OnProgress.
                        BeginBackgroundCommand(msg, bld.OnCompleted(syncBGEnC).OnFailed((s3, e3) =>
                        {
                            ErrorHelper.ShowAndLogError(e3.Message, e3);
                        }).OnProgress(OnProgress));

                        break;
                    }
                case "EXPORT":
                    {
                        // Expects the event args to be ViewEventArgs of an object array whose
                        // second element is a List<int>; any other args or element type makes the
                        // cast throw.
                        var arg = (List<int>)((ViewEventArgs<object[]>)e).Data[1];
                        // Runs on the calling thread, not as a background command, and passes the
                        // data source and this dictionary's entity ID.
                        BaseSvodPresenterUtils.ExportSystemDictionary(this.DataSource, this.SimpleModel.EntityID.ToSafeString(), arg);
                        break;
                    }

                case "IMPORT":
                    {
                        // The import presenter is resolved with an export identifier carrying this
                        // dictionary's entity ID, and it is opened in a modal frame.
                        BaseDictionaryImportPresenter presenter =
                            this.ResolveSimplePresenter<BaseDictionaryImportPresenter>(new BaseDictionaryExportIdentifier()
                                                                                            {
                                                                                                BaseDictionaryID =
                                                                                                    this.SimpleModel.EntityID.ToSafeString()
                                                                                            },
                                                                                        new Core.Views.Abstract.ViewContext.FrameContext(FrameType.Modal));
                        presenter.BeginOpen();
                        break;
                    }

                case "EDIT":
                    {
                        // The first element of the event data must be a boxed int; it becomes the
                        // Link of the organization identifier for the presenter that is opened.
                        int id = (int)((ViewEventArgs<object[]>)e).Data[0];
                        OrganizationPresenter prst = this.ResolveSimplePresenter<OrganizationPresenter>(new OrganizationIdentifier() { Link = id });
                        prst.BeginOpen();
                        break;
                    }

                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Maps the relation ID of a selection request to the presenter that serves it. DICTIONARY
        /// gets a tree presenter without a key, and UNIDICT_SELECT gets an item selector keyed by
        /// the relation. Any other ID falls back to DictionaryPresenter keyed by the relation.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "DICTIONARY":
                    {
                        return new SelectablePresenterKey(typeof(UniDictTreePresenter));
                    }

                case "UNIDICT_SELECT":
                    {
                        return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewArgs.RelationID);
                    }
            }

            return new SelectablePresenterKey(typeof(DictionaryPresenter), selectingViewArgs.RelationID);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // The edited row comes from the modifying context. Only selectedValues[0] is read, so
            // extra selections do not reach the row, and an empty list fails on index 0.
            DataRow row = (DataRow)modifyingContext.Current;

            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_BUDG_TYPE":
                    row["LINK_BUDGET_TYPE"] = selectedValues[0]["LINK_BUDGET_TYPE"];
                    row["BUDGET_TYPE"] = selectedValues[0]["CODE"];
                    break;

                // Picking a new dictionary clears every field that referred to the previous one,
                // so default values and column references from the old dictionary are not kept.
                case "DICTIONARY":
                    row["LINK_DICTION"] = Convert.ToInt32(selectedValues[0]["LINK_DICTION"]);
                    row["DICTION_NAME"] = selectedValues[0]["NAME"];
                    row["LENGTH"] = DBNull.Value;
                    row["DEFAULT_STRING"] = DBNull.Value;
                    row["DEFAULT_VALUE"] = DBNull.Value;
                    row["DICTION_COL_ORDER"] = DBNull.Value;
                    row["DEFAULT_LINK_DICTION_ROW"] = DBNull.Value;
                    row["DICTION_COL_NAME"] = DBNull.Value;
                    row["DEFAULT_DICTION_VALUE"] = DBNull.Value;
                    break;
                // Stores the chosen cell of the universal dictionary as the default, writing its
                // row link, text value, column order, column name and length into the row.
                case "UNIDICT_SELECT":                    
                    row["DEFAULT_LINK_DICTION_ROW"] = selectedValues[0]["LINK_DICTION_ROW"];
                    row["DEFAULT_DICTION_VALUE"] = selectedValues[0]["ACTIVE_CELL_VALUE"].ToString();
                    // Column names map to an order: CODE gives 0; otherwise the upper-cased name
                    // with COL removed is parsed, so COL3 gives 3. Any other name that does not
                    // leave only digits makes Int32.Parse throw.
                    row["DICTION_COL_ORDER"] = selectedValues[0]["ACTIVE_CELL_COLUMN"].ToString() == "CODE" ? 0 : Int32.Parse(selectedValues[0]["ACTIVE_CELL_COLUMN"].ToString().ToUpper().Replace("COL", ""));
                    row["DICTION_COL_NAME"] = selectedValues[0]["ACTIVE_CELL_COLUMN"];
                    row["LENGTH"] = selectedValues[0]["LENGTH"];
                    break;
            }

            ((ISelectedView)this.View).Selected(sender, selectedValues, modifyingContext, this.SimpleModel);
        }

        #endregion Методы
    }
}
