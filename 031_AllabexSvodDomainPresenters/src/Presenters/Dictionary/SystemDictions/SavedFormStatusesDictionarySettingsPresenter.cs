/*
 * Edits the saved form statuses settings, whose rows link to a report form, a budget or a
 * check-rule group. GetSelectablePresenterKey opens a picker for each relation id.
 * OnValuesSelected writes the first picked value into the model row whose index was passed as
 * Current. Before saving, the model is validated; invalid settings show their messages and return
 * true without reaching the base save logic.
 */
using Allabex.Core.Collections;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using System;
using Allabex.Svod.Utils;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Utils.Validation;
using System.Data;
using Allabex.Core.Views.UI.Abstract;
using System.Collections.Generic;
using Allabex.Svod.DomainModels.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public class SavedFormStatusesDictionarySettingsPresenter : BaseDictionaryPresenterTemplate<ISavedFormStatusesDictionarySettingsView, SavedFormStatusesDictionarySettingsModel>
    {
        /// <summary>
        /// Получить представление для ручного выбора объектов
        /// </summary>
        /// <param name="selectingViewArgs">Параметры создания представления для ручного выбора объектов</param>
        public override Allabex.Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(
            Allabex.Core.Views.Events.SelectingViewEventArgs selectingViewArgs)
        {
            // Each relation id gets its own picker: budgets, report structures, or the base
            // dictionary opened under the key "LIST_MDKS_GROUP". Other ids return null.
            switch (selectingViewArgs.RelationID)
            {
                case "DICTIONARY_BUDG":
                    return new SelectablePresenterKey(typeof(BudgetsDictionaryPresenter));
                case "REPORT_GENERATOR":
                    return new SelectablePresenterKey(typeof(ReportStruct.ReportStructDictionaryPresenter));
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), "LIST_MDKS_GROUP");
            }

            return null;
        }

        /// <summary>
        /// Обработать пришедший список выбранных объектов
        /// </summary>
        /// <param name="sender">Объект-инициатор выбора</param>
        /// <param name="selectedValues">Выбранные объекты</param>
        /// <param name="modifyingContext">логика возможности изменения результатов выбора</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Current carries the index of the edited row in the model data. An index at or beyond
            // the row count skips the copy, but base.OnValuesSelected still runs.
            int row = Convert.ToInt32(modifyingContext.Current);

            if (row < ((BaseDictionaryModel)SimpleModel).Data.Rows.Count)
            {
                DataRow r = ((BaseDictionaryModel)SimpleModel).Data.Rows[row];

                switch (modifyingContext.RelationID)
                {
                    //Для "Доступных" статусов: выбрали ссылку на "связанный отчет"
                    case "REPORT_GENERATOR":
                        // Only the first selected value is used: the list is cast to
                        // List<SerializableDictionary<string>> and the item is read as
                        // Dictionary<string, object>. The picked CODE goes to CODE_FORM, and
                        // LINK_FORM keeps its name.
                        r["CODE_FORM"] = ((Dictionary<string, object>)((List<SerializableDictionary<string>>)(selectedValues))[0])["CODE"];
                        r["LINK_FORM"] = ((Dictionary<string, object>)((List<SerializableDictionary<string>>)(selectedValues))[0])["LINK_FORM"];
                        break;

                    //Для направлений: выбрали ссылку на "бюджет"
                    case "DICTIONARY_BUDG":
                        // From the budget picker, LINK_BUDGET keeps its name while CODE and NAME
                        // become B_CODE and B_NAME.
                        r["LINK_BUDGET"] = ((Dictionary<string, object>)((List<SerializableDictionary<string>>)(selectedValues))[0])["LINK_BUDGET"];
                        r["B_CODE"] = ((Dictionary<string, object>)((List<SerializableDictionary<string>>)(selectedValues))[0])["CODE"];
                        r["B_NAME"] = ((Dictionary<string, object>)((List<SerializableDictionary<string>>)(selectedValues))[0])["NAME"];
                        break;
                    case "CHECK_SUMS_BETWEEN_DOCUMENT":
                        // From the rule group list, LINK_GROUP becomes LINK_RULE_GROUP, and CODE
                        // and NAME become RULE_GROUP_CODE and RULE_GROUP_NAME.
                        r["LINK_RULE_GROUP"] = ((Dictionary<string, object>)((List<SerializableDictionary<string>>)(selectedValues))[0])["LINK_GROUP"];
                        r["RULE_GROUP_CODE"] = ((Dictionary<string, object>)((List<SerializableDictionary<string>>)(selectedValues))[0])["CODE"];
                        r["RULE_GROUP_NAME"] = ((Dictionary<string, object>)((List<SerializableDictionary<string>>)(selectedValues))[0])["NAME"];
                        break;
                }
                // Ends the edit on the row for every relation, including ids the switch does not
                // handle.
                r.EndEdit();

            }
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

        /// <summary>
        /// Проверяет на правильность настройки перед сохранением.
        /// </summary>
        public override bool OnSaving()
        {
            // An invalid result is shown as a warning, and the method returns true without
            // reaching base.OnSaving.
            ObjectValidateResult validRes = this.SimpleModel.Validate();

            if (!validRes.IsValid)
            {
                ChooseBox.Show(validRes.GetMessageForChooseBox(), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Exclamation);
                return true;
            }

            return base.OnSaving();
        }
    }
}
