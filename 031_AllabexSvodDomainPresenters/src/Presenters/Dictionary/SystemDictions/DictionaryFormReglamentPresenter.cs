/*
 * Opens selection dialogs for the form-regulation dictionary and writes the picks back into the
 * row that started the selection. GetSelectablePresenterKey maps the relation id to the presenter
 * to open, and OnValuesSelected later handles the picks under that same id. The first pick fills
 * the originating row and each further pick fills a copy made by CopyItem, so N picks give N rows.
 * After writing, the view's Select is called with the model to fill in descriptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    /// <summary>
    /// Представление для справочника регламента форм
    /// </summary>
    public class DictionaryFormReglamentPresenter : BaseDictionaryPresenterTemplate<IDictionaryFormReglamentView, DictionaryFormReglamentModel>
    {
        /// <summary>
        /// Определить видовые Presenter'ы
        /// </summary>
        /// <param name="selectingViewArgs"></param>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // An unmatched relation id returns null, and there is no fallback to the base
            // presenter.
            switch (selectingViewArgs.RelationID)
            {
                case "REPORT_GENERATOR":
                    return new SelectablePresenterKey(typeof(Presenters.ReportStruct.ReportStructDictionaryPresenter));
                // Вставка новой организации
                case "BUDGET_HIERARCHY":
                    // The budget hierarchy opens modally at today's version with versions shown,
                    // under the relation id "BUDGET_HIERARCHY".
                    return new SelectablePresenterKey(
                        typeof(BudgetHierarchyPresenter),
                        "BUDGET_HIERARCHY",
                        new BudgetHierarchyIdentifier { Version = DateTime.Today, ShowVersions = true },
                        new FrameContext(FrameType.modal)
                    );
            }
            return null;
        }

        /// <summary>
        /// При выборе значения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="selectedValues"></param>
        /// <param name="modifyingContext"></param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Here the context's Current holds a row link, not a row, so it is converted to int
            // and resolved through the model.
            int rowLink = Convert.ToInt32(modifyingContext.Current);
            DataRow row = base.SimpleModel.GetRowByLink(rowLink);
            // If the link resolves to no row, nothing is written and the view is not refreshed.
            if (row != null)
            {
                // Строка ссылки
                string relationID = modifyingContext.RelationID;
                switch (relationID)
                {
                    case "REPORT_GENERATOR":
                        for (int i = 0; i < selectedValues.Count; i++)
                        {
                            // For three picks, the original row takes pick 0 and two copies of it
                            // take picks 1 and 2. A copy made for i > 0 starts from the row as
                            // already changed by pick 0.
                            DataRow currentRow = ((i == 0) ? row : this.SimpleModel.CopyItem(row));
                            currentRow["FORM_CODE"] = selectedValues[i]["CODE"];
                        }
                        break;
                    case "BUDGET_HIERARCHY":
                        for (int i = 0; i < selectedValues.Count; i++)
                        {
                            DataRow currentRow = ((i == 0) ? row : this.SimpleModel.CopyItem(row));
                            currentRow["LINK_ORGANIZATION"] = selectedValues[i]["LINK_ORGANIZATION"];
                            // The display text is built as "code - short name". For example,
                            // ORGANIZATION_CODE 12 with short name X gives "12 - X", stored next
                            // to the LINK_ORGANIZATION key.
                            currentRow["ORGANIZATION"] = string.Format("{0} - {1}", selectedValues[i]["ORGANIZATION_CODE"],
                                selectedValues[i]["ORGANIZATION_NAME_SHORT"]);
                            currentRow["LINK_BUDGET"] = selectedValues[i]["LINK_BUDGET"];
                            // BUDGET shows "code - name" in the same way, beside the LINK_BUDGET
                            // key.
                            currentRow["BUDGET"] = string.Format("{0} - {1}", selectedValues[i]["BUDGET_CODE"],
                                selectedValues[i]["BUDGET_NAME"]);
                        }
                        break;
                }
                // Заполняем описание
                base.View.Select(sender, selectedValues, modifyingContext, base.SimpleModel);
            }
        }       
    }
}
