/*
 * Presenter for the template edit dialog: it picks which selection presenter opens for each
 * relation ID, writes the values picked there into the Outcome DataSet, and asks an open template
 * list to reload after a save with error ID 0. The Outcome tables are used by position: table 0
 * holds the single header row, 1 the linked forms, 2 the budget and organization pairs, 3 the
 * users, and 4 the rows that are removed when the form changes. Clicking an attribute cell packs
 * context into the request data, and OnValuesSelected reads the same keys back from the modifying
 * context. Changing the form starts a background rebuild of the attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Core.Data.Client;
using Allabex.DbClient;
using Allabex.Core.Views.Events;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Tasks;

using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.DomainObjects;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Utils;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Identifiers;
using Allabex.Core.Collections;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
	public class SvodTemplateDictionaryEditPresenter : BaseSvodSimplePresenter<ISvodTemplateDictionaryEditView, SvodTemplateDictionaryEditModel>
	{
        /// <summary>
        /// Adds the attribute dictionary handler on top of the base subscriptions.
        /// UnsubscribeFromViewEvents must remove it, or the view keeps a reference to this
        /// presenter.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            
            View.SelectAttributeDiction += View_SelectAttributeDiction;
        }
        public override void UnsubscribeFromViewEvents()
        {
            // Removes its own handler before the base cleanup, the reverse of the subscribe order.
            View.SelectAttributeDiction -= View_SelectAttributeDiction;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Возвращает ключ презентера для множественного выбора
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Relation IDs not listed here, or with no picker of their own, fall through to the
            // base implementation. FORM_CODE (replace the header form) and DICTIONARY_FORMS (add
            // forms) open the same picker but are handled differently in OnValuesSelected.
            switch (selectingViewArgs.RelationID)
            {
                case "FORM_CODE":
                case "DICTIONARY_FORMS": //Формы
                    return new SelectablePresenterKey(typeof(Presenters.ReportStruct.ReportStructDictionaryPresenter));
                case "SVOD_USER_LIST": //Признаки пользователя
                    // The user picker is opened with an identifier in SelectMulti mode, so several
                    // users can come back at once.
                    return new SelectablePresenterKey(typeof(Presenters.Admin.UserAdmPresenter), "SVOD_USER_LIST", new BaseDictionaryIdentifier { OpenMode = BaseDictionaryOpenMode.SelectMulti }, null);
                case "BUDGET_HIERARCHY": // Финансовые орагнизации и лицевые счета из вкладки финансовые орагнизации и лицевые счета
                case "BUDGET_HIERARCHY2": // Финансовые орагнизации и лицевые счета из формы создания-редактирования
                    // Both budget relations open one picker. The chosen values go to table 2 for
                    // BUDGET_HIERARCHY and to the header row for BUDGET_HIERARCHY2.
                    return new SelectablePresenterKey(typeof(Presenters.BudgetHierarchy.BudgetHierarchyPresenter));
                case "UNIDICT_SELECT": //Выборка из универсальных справочников для атрибутов
                    return new SelectablePresenterKey(typeof(Presenters.Dictionary.UniDict.UniDictItemSelectPresenter), selectingViewArgs.RelationID);
            }
            return base.GetSelectablePresenterKey(selectingViewArgs);
        }
           
        /// <summary>
        /// Вызывается после сохранения
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            // The reload runs only for an SvodSaveResult with ErrorID 0. Other result types and
            // nonzero error codes skip it.
            if (args.SaveResult is SvodSaveResult && ((SvodSaveResult)args.SaveResult).ErrorID == 0)
            {
                // Targets a presenter already opened for DICTIONARY_SVOD_TEMPLATES in the active
                // window, so the template list can show the saved changes.
                BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>
                    .TryReloadOpenedPresenter<BaseDictionaryPresenter, BaseDictionaryModel, IBaseDictionaryView>
                    (DataSource, "DICTIONARY_SVOD_TEMPLATES", new FrameContext(FrameType.ActiveWindow));
            }
        }

        /// <summary>
        /// Вот тут вызывается справочник для атрибутов
        /// </summary>
        void View_SelectAttributeDiction(ISvodTemplateDictionaryEditView sender, SelectAttributeDictionEventArgs args)
        {
            Int32 attributeLink;
            // The column key names the attribute, e.g. "12_TEXT" becomes "12" and parses to 12.
            // Keys that do not parse to a number are ignored silently.
            if (!Int32.TryParse(args.ColKey.Replace("_TEXT", string.Empty), out attributeLink))
                return;
            // If no attribute matches, FirstOrDefault returns a default KeyValuePair whose Value
            // is null, and the null check below covers that.
            AttributeDescription attrDiction = SimpleModel.FormManager.AttributesDictionary.FirstOrDefault(a => a.Value.AttributeLink == attributeLink).Value;
            if (attrDiction != null)
            {
                // Only attributes bound to a dictionary have a picker. For all others the click
                // does nothing.
                if (attrDiction.DictionLink.HasValue)
                {
                    String relationID = "UNIDICT_SELECT";
                    // LINK_ATTRIBUTE and DATA_ROW_INDEX are the keys that the UNIDICT_SELECT
                    // branch of OnValuesSelected reads back to find the row to fill.
                    SerializableDictionary<string, object> data = new SerializableDictionary<string, object>();
                    data.Add("LINK_ATTRIBUTE", attributeLink);
                    data.Add("DATA", args.Data);
                    data.Add("DATA_ROW_INDEX", args.ListIndex);
                    data.Add("LINK_FORM", args.FormLink);

                    // The identifier carries the attribute's dictionary link and the header row's
                    // begin_date, with zero budget and organization links. The request is tied to
                    // this view's context through BlockingViewContext.
                    OnValuesSelecting(new SelectingViewEventArgs.Builder(relationID, data)
                        .OutcomeIdentifier(new UniDictItemSelectIdentifier() { DictionLink = attrDiction.DictionLink.Value, Date = Convert.ToDateTime(Outcome.Data.Tables[0].Rows[0]["begin_date"]), BudgetLink = 0, OrganizationLink = 0 })
                        .BlockingViewContext(ViewContext)
                        .Build());
                }
            }
        }
        /// <summary>
        /// Вызывается при выборе значений из множественного справочника
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "FORM_CODE":
                    // Single-choice relation: only the first selected value is used to overwrite
                    // the header row's form fields and dates.
                    Outcome.Data.Tables[0].Rows[0]["LINK_FORM"] = selectedValues[0]["LINK_FORM"];
                    Outcome.Data.Tables[0].Rows[0]["FORM_CODE"] = selectedValues[0]["CODE"];
                    Outcome.Data.Tables[0].Rows[0]["FORM_NAME"] = selectedValues[0]["NAME"];
                    Outcome.Data.Tables[0].Rows[0]["begin_date"] = selectedValues[0]["BEGIN_DATE"];
                    Outcome.Data.Tables[0].Rows[0]["end_date"] = selectedValues[0]["END_DATE"];
                    //Удаляет атрибуты при замене статистической формы
                    Outcome.Data.Tables[0].Rows[0].EndEdit();
                    var fData = Outcome.Data.Tables[4].Select();
                    
                    for (int i = 0; i < fData.Length; i++)
                        fData[i].Delete();
                    View.SetEditState(true);
                    // Rebuilds the attributes for the new form on a background command; the view
                    // is told once it finishes.
                    PrepareForm();
                    break;
                case "DICTIONARY_FORMS":
                    foreach (SerializableDictionary<string> val in (List<SerializableDictionary<string>>)selectedValues)
                    {
                        // Skips codes already present, so picking an existing form twice adds no
                        // duplicate row.
                        if (Outcome.Data.Tables[1].Select(String.Format("[{0}]={1}", "FORM_CODE", val["CODE"].ToString().ToDbAwareString())).Length == 0)
                        {
                            DataRow newRow = Outcome.Data.Tables[1].NewRow();
                            // Each new child row gets the edited template's link in the save
                            // schema's CloseCode column, which ties it to this template.
                            newRow[SimpleModel.SaveSchema.CloseCode] = SimpleModel.OutcomeIdentifier.Link;
                            newRow["FORM_CODE"] = val["CODE"];
                            Outcome.Data.Tables[1].Rows.Add(newRow);
                            newRow.EndEdit();
                        }
                    }
                    View.SetEditState(true);
                    break;
                case "SVOD_USER_LIST":
                    foreach (SerializableDictionary<string> val in (List<SerializableDictionary<string>>)selectedValues)
                    {
                        // Duplicates are found by LINK_USER; the picker's LOGIN value is stored in
                        // the LOGINAME column.
                        if (Outcome.Data.Tables[3].Select(String.Format("[{0}]={1}", "LINK_USER", val["LINK_USER"])).Length == 0)
                        {
                            DataRow newRow = Outcome.Data.Tables[3].NewRow();
                            newRow[SimpleModel.SaveSchema.CloseCode] = SimpleModel.OutcomeIdentifier.Link;
                            newRow["LINK_USER"] = val["LINK_USER"];
                            newRow["LOGINAME"] = val["LOGIN"];
                            newRow["FIO"] = val["FIO"];
                            newRow["POST"] = val["POST"];
                            Outcome.Data.Tables[3].Rows.Add(newRow);
                            newRow.EndEdit();
                        }
                    }
                    View.SetEditState(true);
                    break;
                case "BUDGET_HIERARCHY":
                    foreach (SerializableDictionary<string> val in (List<SerializableDictionary<string>>)selectedValues)
                    {
                        // A duplicate needs both links to match, e.g. budget 5 with organization 7
                        // is skipped if present, but budget 5 with organization 8 is still added.
                        if (Outcome.Data.Tables[2].Select(String.Format("[{0}]={1} AND [{2}]={3}", "LINK_BUDGET", val["LINK_BUDGET"], "LINK_ORGANIZATION", val["LINK_ORGANIZATION"])).Length == 0)
                        {
                            DataRow newRow = Outcome.Data.Tables[2].NewRow();
                            newRow[SimpleModel.SaveSchema.CloseCode] = SimpleModel.OutcomeIdentifier.Link;
                            newRow["LINK_BUDGET"] = val["LINK_BUDGET"];
                            newRow["BUDGET_CODE"] = val["BUDGET_CODE"];
                            newRow["BUDGET_NAME"] = val["BUDGET_NAME"];
                            newRow["LINK_ORGANIZATION"] = val["LINK_ORGANIZATION"];
                            newRow["ORGANIZATION_CODE"] = val["ORGANIZATION_CODE"];
                            newRow["ORGANIZATION_NAME"] = val["ORGANIZATION_NAME"];
                            Outcome.Data.Tables[2].Rows.Add(newRow);
                            newRow.EndEdit();
                        }
                    }
                    View.SetEditState(true);
                    break;
                case "BUDGET_HIERARCHY2":
                    // Single choice: the first selection replaces the budget and organization
                    // fields of the header row.
                    Outcome.Data.Tables[0].Rows[0]["LINK_BUDGET"] = selectedValues[0]["LINK_BUDGET"];
                    Outcome.Data.Tables[0].Rows[0]["BUDGET_CODE"] = selectedValues[0]["BUDGET_CODE"];
                    Outcome.Data.Tables[0].Rows[0]["BUDGET_NAME"] = selectedValues[0]["BUDGET_NAME"];
                    Outcome.Data.Tables[0].Rows[0]["LINK_ORGANIZATION"] = selectedValues[0]["LINK_ORGANIZATION"];
                    Outcome.Data.Tables[0].Rows[0]["ORGANIZATION_CODE"] = selectedValues[0]["ORGANIZATION_CODE"];
                    Outcome.Data.Tables[0].Rows[0]["ORGANIZATION_NAME"] = selectedValues[0]["ORGANIZATION_NAME"];
                    Outcome.Data.Tables[0].Rows[0].EndEdit();
                    View.SetEditState(true);
                    break;
                case "UNIDICT_SELECT":
                    // Current is expected to be the dictionary built in
                    // View_SelectAttributeDiction. Anything else skips straight to the base call
                    // and the view update.
                    SerializableDictionary<String, Object> info = modifyingContext.Current as SerializableDictionary<String, Object>;
                    if (info != null)
                    {
                        Int32 attributeLink = info.GetIntValue("LINK_ATTRIBUTE");
                        Int32 rowIdx = info.GetIntValue("DATA_ROW_INDEX");
                        // Select() with no filter returns only current rows, deleted ones
                        // excluded. The index check keeps a stale row index from throwing.
                        var attr = SimpleModel.AttributesTable.Select();
                        if (rowIdx < attr.Length)
                        {
                            DataRow dataRow = attr[rowIdx];
                            SimpleModel.FormManager.FillEditRowByUniDictValues(dataRow, attributeLink, (Dictionary<string, object>)selectedValues[0]);
                            // Adds the filled row under a key built from its index, e.g. row 3
                            // gives "SET_ROW_3", so View.Select below receives the updated row
                            // values.
                            selectedValues[0].Add("SET_ROW_" + rowIdx, (SerializableDictionary<string, object>)dataRow.ToDictionary());
                        }
                        View.SetEditState(true);
                    }
                    break;
            }
            // Runs after every branch, including unknown relation IDs, and hands View.Select the
            // selection list as the branch changed it.
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// Начинает методика подготовки формы
        /// </summary>
        private void PrepareForm()
        {
            // Runs PrepareFormAttributes off the UI thread with the background handler. On success
            // the view gets OnFormPrepared; on failure the error is saved and shown under a form
            // preparation message.
            BeginBackgroundCommand(
                "Подготовка формы...",
                BghInViewContextBuilder.FromBackgroundCommand((BackgroundCommand)(
                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        SimpleModel.PrepareFormAttributes(bghandler);
                        return true;
                    })).OnCompleted(
                        (s2, e2) => { if (e2 == CompleteState.Success) View.OnFormPrepared(); }
                    ).OnFailed(
                        (s3, e3) => 
                            Tasks.SaveAndShowSvodError("Ошибка при подготовке формы", e3)
                    ));
        }

      
    }
}
