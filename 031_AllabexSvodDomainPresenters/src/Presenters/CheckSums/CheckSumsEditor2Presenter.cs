/*
 * Edits a check-sum rule and passes most of the selection work to its view. Form picks open the
 * form group dictionary and also fetch form information through SimpleModel.ReadFormInfo, which
 * goes to the view with the selection. Row code picks use the universal item picker. Save errors
 * that carry a user-facing message appear in an error box instead of going through the base
 * handling. A save result with ErrorID 1 becomes a warning about building the calculation plan.
 */
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.Views.UI.CheckSums;
using System;
using Allabex.Core.DomainModels.Abstract;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Exceptions;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.Utils;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    /// <summary>
    /// Предетер редактирования правила (новый вариант)
    /// </summary>
    public class CheckSumsEditor2Presenter : BaseSvodSimplePresenter<ICheckSumsEditor2View, CheckSumsEditor2Model>
    {

        /// <summary>
        /// Получить описание взаимодействия при выборе элемента
        /// </summary>
        /// <param name="selectingViewEventArgs"></param>
        /// <returns></returns>
        public override Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(Core.Views.Events.SelectingViewEventArgs selectingViewEventArgs)
        {
            switch ((selectingViewEventArgs as Core.Views.Events.SelectingViewEventBaseArgs).RelationID)
            {
                case "link_form":
                    return new SelectablePresenterKey(typeof(ReportStructGroupsDictionaryPresenter), "DICTIONARY_FORM_GROUP");

                case "code_row":
                case "code_row_group":
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter));


            }
            // Relations not listed here fall back to the base class instead of throwing.
            return base.GetSelectablePresenterKey(selectingViewEventArgs);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Stays null for every relation except link_form, so the view receives null form info
            // for row picks.
            DataSet dsFormInfo = null;

            if (modifyingContext.RelationID == "link_form")
            {
                dsFormInfo = SimpleModel.ReadFormInfo(selectedValues);
            }

            View.OnValuesSelected(sender, selectedValues, modifyingContext, dsFormInfo);
        }

        protected override void OnSaveFailed(object sender, Exception error)
        {
            string str;
            bool show;
            Allabex.Svod.Utils.Utils.ExceptionUtils.GetUserExceptionText(error, out str, out show);
            if (show)
            {
                Allabex.Core.Utils.ChooseBox.ShowError(str.Trim(), "Внимание");
                // Returning here skips base.OnSaveFailed. The base error handling runs only when
                // GetUserExceptionText marks the error as not for display.
                return;
            }

            base.OnSaveFailed(sender, error);
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            SvodSaveResult sicsResult = args.SaveResult as SvodSaveResult;

            // The flag must be cleared before base.OnSaved, which receives the cleared result.
            // Other ErrorID values, and results that are not a SvodSaveResult, pass through
            // unchanged.
            if (sicsResult != null && sicsResult.ErrorID == 1)
            {
                sicsResult.ErrorID = 0; //Сброс флага ошибки (чтобы не показывало сообщение с самой БД)
                View.ErrorBox("Ошибка создания плана расчета. Проверьте правило.\r\n" + sicsResult.OutputMessage, "Предупреждение", null);
            }
            base.OnSaved(sender, args);
        }

        /// <summary>
        /// Both overrides only call the base, so no view events beyond the base ones are wired.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
        }

        public override void UnsubscribeFromViewEvents()
        {
            base.UnsubscribeFromViewEvents();
        }
    }
}
