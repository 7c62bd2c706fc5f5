namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    using Allabex;
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

    /// <summary>
    /// Конфигуратор справочника "Типы бюджетов".
    /// </summary>
    [KnownViewType(typeof(IBudgetTypesDictionaryView))]
    [KnownModelType(typeof(BudgetTypesDictionaryModel))]
    public class BudgetTypesDictionaryPresenter : BaseDictionaryPresenterTemplate<IBudgetTypesDictionaryView, BudgetTypesDictionaryModel>
    {
    }
}
