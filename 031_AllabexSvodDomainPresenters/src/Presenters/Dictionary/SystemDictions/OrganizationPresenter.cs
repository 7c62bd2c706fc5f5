/*
 * Presents and edits one organization record, relaying view events to its model. Selection
 * requests from the view are turned into a selector presenter key by relation ID, and the values
 * that come back are written into the model's header, history or requisite rows under that same ID
 * before being handed back to the view. Approving or rejecting an edit request marks the outcome
 * data as modified, sets the model's modify action and starts a save. After a successful save,
 * OnSaved refreshes any open request or organization lists. The EGRUL check fetches a table on a
 * background command and passes it to the view.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using System;
using System.Collections.Generic;
using System.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    [KnownModelType(typeof(Allabex.Svod.DomainModels.Dictionary.SystemDictions.OrganizationModel))]
    [KnownViewType(typeof(Allabex.Svod.Views.UI.Dictionary.SystemDictions.IOrganizationView))]
    public class OrganizationPresenter : BaseSvodSimplePresenter<IOrganizationView, OrganizationModel>
    {
        /// <summary>
        /// The three handlers attached here are detached in UnsubscribeFromViewEvents, so the two
        /// methods must be called as a pair to keep each handler attached at most once.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.View.ApproveEditRequest += this.View_ApproveEditRequest;
            base.View.RejectEditRequest += this.View_RejectEditRequest;
            base.View.CheckEGRUL += this.View_CheckEGRUL;
            base.SubscribeToViewEvents();
        }

        public override void UnsubscribeFromViewEvents()
        {
            base.View.ApproveEditRequest -= this.View_ApproveEditRequest;
            base.View.RejectEditRequest -= this.View_RejectEditRequest;
            base.View.CheckEGRUL -= this.View_CheckEGRUL;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Получение ключа специализированного пресентора выбора
        /// </summary>
        /// <param name="selectingViewEventArgs">Аргументы события щелчка по кнопкее выбора</param>
        /// <returns>Ключ специализированного пресентора выбора</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // The relation ID chosen here comes back as modifyingContext.RelationID in
            // OnValuesSelected, so the cases in both switches have to stay matched.
            switch (selectingViewEventArgs.RelationID)
            {
                // Both IDs open the same UniDictItemSelectPresenter; passing the relation ID into
                // the key is what lets OnValuesSelected fill REPORT_TYPE for one and a requisite
                // row for the other.
                case "UNIDICT_SELECT":
                case "DICTIONARY_ORG_REQ":
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewEventArgs.RelationID);
                case "DICTIONARY_UCHR_TYPE":
                    return new SelectablePresenterKey(typeof(OrganizationTypesDictionaryPresenter), selectingViewEventArgs.RelationID);
                case "DICTIONARY_UCHR":
                    {
                        // Only this branch gives the selector an identifier in Select mode and a
                        // dialog frame context; every other branch builds the key from the
                        // presenter type and relation ID alone.
                        BaseDictionaryIdentifier identifier = new BaseDictionaryIdentifier
                        {
                            OpenMode = BaseDictionaryOpenMode.Select
                        };
                        FrameContext viewContext = new FrameContext(FrameType.Dialog)
                        {
                            FrameInfo = new FrameInfo
                            {
                                Text = "Справочник организаций"
                            }
                        };
                        return new SelectablePresenterKey(typeof(OrganizationsDictionaryPresenter), selectingViewEventArgs.RelationID, identifier, viewContext);
                    }
                // IDs with no case of their own, such as DICTIONARY_OKTMO and EB_DICT_UBP that
                // OnValuesSelected handles, open the generic BaseDictionaryPresenter.
                default:
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewEventArgs.RelationID);
            }
        }

        /// <summary>
        /// Обработка события выбора её значений
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="selectedValues">Выбранные значения</param>
        /// <param name="modifyingContext">Контекст изменения, для которого выбраны значения</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Every branch reads only selectedValues[0], so any further selected items are
            // ignored, and EndEdit is called on the touched row after it is written.
            switch (modifyingContext.RelationID)
            {
                case "UNIDICT_SELECT":
                    SimpleModel.HeaderRow["REPORT_TYPE"] = OrganizationModel.GetDataValueReportType(selectedValues, "COL1");
                    SimpleModel.HeaderRow.EndEdit();
                    break;
                case "DICTIONARY_UCHR_TYPE":
                    DataRow historyRowTpo = null;
                    // Current carries either a row index into HistoryTable or the DataRow itself,
                    // so both forms have to be resolved to a row before the values can be written.
                    if (!(modifyingContext.Current is int))
                    {
                        historyRowTpo = modifyingContext.Current as DataRow;
                    }
                    else
                    {
                        historyRowTpo = SimpleModel.HistoryTable.Rows[Convert.ToInt32(modifyingContext.Current)];
                    }
                    // The selector's LINK_ORGANIZATION_TYPE and NAME columns are copied to the
                    // history row's link and display-name columns.
                    historyRowTpo["LINK_ORGANIZATION_TYPE"] = selectedValues[0]["LINK_ORGANIZATION_TYPE"];
                    historyRowTpo["ORGANIZATION_TYPE"] = selectedValues[0]["NAME"];

                    historyRowTpo.EndEdit();

                    break;
                case "DICTIONARY_UCHR":
                    // Here Current holds a string tag that chooses which header link the picked
                    // organization fills: ORG_ZB, ORG_FOUNDER or ORG_FOUNDER_EXECUTE.
                    string dictionaryType = modifyingContext.Current.ToString();
                    // The first item is cast to SerializableDictionary<string>; any other item
                    // type throws InvalidCastException at this line.
                    SerializableDictionary<string> selectedValueDict = (SerializableDictionary<string>)selectedValues[0];
                    object linkOrganization = selectedValueDict["LINK_ORGANIZATION"];
                    object code = selectedValueDict["CODE"];
                    object name = selectedValueDict["NAME"];

                    switch (dictionaryType)
                    {
                        case "ORG_ZB":
                            {
                                // The display text joins code and name, e.g. code 0412 and name
                                // "School" give "[0412] School".
                                string zbName = string.Format("[{0}] {1}", code, name);
                                this.SimpleModel.HeaderRow["LINK_ORGANIZATION_ZB"] = linkOrganization;
                                this.SimpleModel.HeaderRow["ZB_NAME"] = zbName;

                                // The formatted name is also added to the selected item under
                                // SET_REQ_VALUE_ZB_NAME, so the View.Select call at the end
                                // receives it along with the selection.
                                this.SetVisibleField(selectedValueDict, "ZB_NAME", zbName);
                                this.SimpleModel.HeaderRow.EndEdit();
                                break;
                            }
                        case "ORG_FOUNDER":
                            {
                                string founderName = string.Format("[{0}] {1}", code, name);
                                this.SimpleModel.HeaderRow["LINK_ORGANIZATION_FOUNDER"] = linkOrganization;
                                this.SetVisibleField(selectedValueDict, "FOUNDER_NAME", founderName);
                                this.SimpleModel.HeaderRow["FOUNDER_NAME"] = founderName;
                                this.SimpleModel.HeaderRow.EndEdit();
                                break;
                            }
                        case "ORG_FOUNDER_EXECUTE":
                            {
                                string founderExecuteName = string.Format("[{0}] {1}", code, name);
                                this.SimpleModel.HeaderRow["LINK_ORGANIZATION_FOUNDER_EXECUTE"] = linkOrganization;
                                this.SimpleModel.HeaderRow["FOUNDER_EXECUTE_NAME"] = founderExecuteName;
                                this.SetVisibleField(selectedValueDict, "FOUNDER_EXECUTE_NAME", founderExecuteName);
                                this.SimpleModel.HeaderRow.EndEdit();
                                break;
                            }
                    }

                    // Store runs only for this relation, and it runs even when the tag matches
                    // none of the three cases and no header field was changed.
                    this.SimpleModel.Store();

                    break;
                case "DICTIONARY_OKTMO":
                    SimpleModel.HeaderRow["CODE_OKTMO"] = ((Dictionary<string, object>)selectedValues[0])["CODE"];
                    SimpleModel.HeaderRow.EndEdit();
                    break;
                case "DICTIONARY_ORG_REQ":
                    DataRow reqRowReq = null;
                    if (!(modifyingContext.Current is int))
                    {
                        reqRowReq = modifyingContext.Current as DataRow;
                    }
                    else
                    {
                        reqRowReq = SimpleModel.ReqTable.Rows[Convert.ToInt32(modifyingContext.Current)];
                    }
                    // DICTION_COL_ORDER chooses the source column: 0 reads CODE and, for example,
                    // 3 reads COL3.
                    byte currentOberName = Convert.ToByte(reqRowReq["DICTION_COL_ORDER"]);
                    reqRowReq["VALUE"] = selectedValues[0][currentOberName == 0 ? "CODE" : "COL" + currentOberName];
                    reqRowReq.EndEdit();
                    break;
                case "EB_DICT_UBP":
                    SimpleModel.HeaderRow["CODE_EB"] = ((Dictionary<string, object>)selectedValues[0])["CODE"];
                    SimpleModel.HeaderRow.EndEdit();
                    break;
            }
            // The view is notified for every relation ID, including IDs no case matched, and it
            // receives selectedValues with any SET_REQ_VALUE_ entries added above.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }


        /// <summary>
        /// Builds the key from the field name, e.g. FOUNDER_NAME becomes
        /// SET_REQ_VALUE_FOUNDER_NAME, and adds it to the selected item itself rather than to the
        /// model.
        /// </summary>
        private void SetVisibleField(SerializableDictionary<string> selectedValue, string field, string value)
        {
            selectedValue.Add(string.Format("SET_REQ_VALUE_{0}", field), value);
        }

        /// <summary>
        /// Обработка события сохранения данных
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="args">Аргументы события</param>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            //обновление открытых справочных данных пределставления после закрытия диалога сохранения данных
            if (args.SaveResult.ErrorID == 0)
            {
                //открыт диалог сохранения заявки
                if (SimpleModel.OutcomeIdentifier.RequestLink > 0)
                {
                    // A RequestLink greater than zero means an edit request was saved; a null link
                    // compares as false and takes the else branch.
                    ChooseBox.Show("Заявка сохранена", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                    //Обновляем список заявок
                    if (SvodApplication.CurrentUser.IsAdministrator)
                    {
                        // Only administrators get the open SVOD_ORG_REQUEST_LIST reloaded.
                        BaseDictionaryPresenter.TryReloadOpenedPresenter<BaseDictionaryPresenter, BaseDictionaryModel,
                       IBaseDictionaryView>(DataSource, "SVOD_ORG_REQUEST_LIST");
                    }
                }
                else
                {
                    // The cached DICTIONARY_UCHR data is cleared first, so the open organizations
                    // dictionary that is reloaded next cannot be filled from the stale cache.
                    DictionaryStorage.Current.Clear(null, new LoadDataStorageKey("DICTIONARY_UCHR", null, null, null, null));
                    BaseDictionaryPresenter.TryReloadOpenedPresenter<OrganizationsDictionaryPresenter, OrganizationsDictionaryModel,
                        IOrganizationsDictionaryView>(DataSource, "DICTIONARY_UCHR");
                }
            }

            // The base handler runs whether the save succeeded or not.
            base.OnSaved(sender, args);
        }

        /// <summary>
        /// Одобрить заявку на редактирование
        /// </summary>
        private void View_ApproveEditRequest(IOrganizationView sender, EventArgs args)
        {
            // Approval is possible only for an administrator and only when the record is tied to a
            // request; a null RequestLink counts as 0 and also returns.
            if (!SvodApplication.CurrentUser.IsAdministrator)
                return;

            if (this.SimpleModel.OutcomeIdentifier.RequestLink.GetValueOrDefault(0) <= 0)
                return;

            // The outcome data is marked modified and the confirm action is set on the model
            // before BeginSave, so the save carries that action.
            DataSetUtils.SetModified(this.SimpleModel.Outcome.Data);
            this.SimpleModel.CurrentModifyAction = Utils.Constants.ModifyAction.ConfirmRequisitEditingRequest;
            this.BeginSave();
        }

        /// <summary>
        /// Отклонить заявку на редактирование
        /// </summary>
        private void View_RejectEditRequest(IOrganizationView sender, EventArgs args)
        {
            if (!SvodApplication.CurrentUser.IsAdministrator)
                return;

            if (this.SimpleModel.OutcomeIdentifier.RequestLink.GetValueOrDefault(0) <= 0)
                return;

            // The same guards and steps as approval, except that the model's action is set to
            // cancel the request.
            DataSetUtils.SetModified(this.SimpleModel.Outcome.Data);
            this.SimpleModel.CurrentModifyAction = Utils.Constants.ModifyAction.CancelRequisitEditingRequest;
            this.BeginSave();
        }

        private void View_CheckEGRUL(IOrganizationView sender, EventArgs args)
        {
            // The check quietly does nothing when EGRUL is not supported for the current user or
            // the header "inn" field is null, DBNull or empty.
            if (!SvodApplication.CurrentUser.IsEGRULSupported)
            {
                return;
            }
            if (this.SimpleModel.HeaderRow["inn"].IsNullOrDBNullOrEmpty())
            {
                return;
            }

            // The table is passed from the background delegate to the completion callback through
            // this captured variable; the delegate's own result is set to null.
            DataTable dt = null;
            this.BeginBackgroundCommand("Получение данных с сервиса",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        dt = SimpleModel.GetDataFromEGRUL(bghandler);
                        result = null;
                        return true;
                    })
                    .OnCompleted((object s2, CompleteState e2) =>
                    {
                        // Only the Success state is acted on; errors reach the OnFailed handler,
                        // which saves and shows them.
                        if (e2 == CompleteState.Success)
                        {
                            // A missing or empty table only shows a warning with the INN value and
                            // leaves the view unchanged.
                            if (dt == null || dt.Rows.Count == 0)
                            {
                            ChooseBox.Show($"Нет данных для ИНН = {this.SimpleModel.HeaderRow["inn"]}", "Внимание",
                                ChooseBoxButtons.Cancel,
                                ChooseIcons.Warning);
                                return;
                            }

                            // The view gets the raw table and applies its contents itself.
                            this.View.AfterCheckEGRUL(dt);
                        }
                    })
                    .OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при получении данных с сервиса", e3))
                , null);
        }
    }
}
