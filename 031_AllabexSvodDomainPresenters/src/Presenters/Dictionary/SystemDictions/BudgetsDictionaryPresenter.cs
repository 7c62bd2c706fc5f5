namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    using System.Collections.Generic;
    using System.Data;

    using Allabex;
    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract;
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.ViewStates;
    using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
    using Allabex.Svod.Views.ViewStates;

    /// <summary>
    /// Конфигуратор справочника "Бюджеты".
    /// </summary>
    [KnownViewType(typeof(IBudgetsDictionaryView))]
    [KnownModelType(typeof(BudgetsDictionaryModel))]
    public class BudgetsDictionaryPresenter : BaseDictionaryPresenterTemplate<IBudgetsDictionaryView, BudgetsDictionaryModel>
    {
        /// <summary>
        /// Получает ключ презентера, реализующего <see cref="ISelectable"/>, для вызова селектора из представлений.
        /// </summary>
        /// <param name="selectingViewArgs">Аргументы события <see cref="ISelectableView.Selecting"/> представления.</param>
        /// <returns>Возвращает ключ зависимого презентера, либо <c>null</c>, если вызываемый представлением презентер не найден.</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Тип бюджета
            return new SelectablePresenterKey(typeof(BudgetTypesDictionaryPresenter));
        }

        /// <summary>
        /// Выбор значений.
        /// </summary>      
        /// <param name="sender">Параметры события.</param>
        /// <param name="selectedValues">Выбранные значения.</param>
        /// <param name="modifyingContext">Контекст обработки изменений.</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Only DICTIONARY_BUDG_TYPE writes into the row; every relation still reaches
            // View.Select below.
            switch (modifyingContext.RelationID)
            {
                // Current holds the row index, not a DataRow, so it is converted to an int.
                case "DICTIONARY_BUDG_TYPE":
                    // После выбора ссылки на возможный тип бюджета, его значение подставляется в выбранную строку
                    var indexRowInCurrent = System.Convert.ToInt32(modifyingContext.Current);

                    // An index outside the table (for example after rows were removed) is skipped
                    // silently; a negative index is not caught here.
                    if (indexRowInCurrent < this.SimpleModel.Outcome.Data.Tables[0].Rows.Count)
                    {
                        var currentRow = this.SimpleModel.Outcome.Data.Tables[0].Rows[indexRowInCurrent];

                        // Only the first selected value is used.
                        currentRow["LINK_BUDGET_TYPE"] = selectedValues[0]["LINK_BUDGET_TYPE"];

                        // Просим BindingSource обработать строки (в частности, для того, чтобы обновить CheckBox факта верификации бюджета)
                        currentRow.EndEdit();
                    }

                    break;
                default:
                    break;
            }

            // Выполняем стандартный метод
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
    }
}
