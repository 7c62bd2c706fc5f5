/*
 * Maps a relation identifier from an import outcome to the presenter used to pick values, then
 * passes the picked values back to the view carried by that outcome.
 */
#region

using System;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.Objects;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.Views.UI.Abstract;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class WebImportPresenterExtender : IImportPresenterExtender
    {
        protected readonly ISimplePresenter m_presenter;

        public WebImportPresenterExtender(ISimplePresenter presenter)
        {
            m_presenter = presenter;
        }

        #region IImportPresenterExtender Members

        public SelectablePresenterKey GetSelectablePresenterKey(IOutcomeInfo outcomeInfo, string relationID)
        {
            // Only "BUDGET_HIERARCHY" is matched, case-sensitively; any other identifier, null
            // included, falls through to the exception.
            switch (relationID)
            {
                case "BUDGET_HIERARCHY":
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter));
            }

            throw new Exception("Вызов неизвестного справочника: " + relationID);
        }

        /// <summary>
        /// The outcome info is cast twice: to a viewable outcome to reach its view, which must
        /// implement ISelectedView, and to ISimpleModel, which is passed along as the model. A
        /// failed cast throws InvalidCastException.
        /// </summary>
        public void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, IOutcomeInfo outcomeInfo)
        {
            ((ISelectedView) ((BaseViewableOutcomeInfo) outcomeInfo).View).Selected(sender, selectedValues, modifyingContext, (Core.DomainModels.Abstract.ISimpleModel)outcomeInfo);
        }

        #endregion
    }
}
