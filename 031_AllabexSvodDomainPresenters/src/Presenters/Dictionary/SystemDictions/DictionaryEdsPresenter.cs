/*
 * Adds two selector routes to the electronic signatures dictionary and leaves every other relation
 * to the base dictionary presenter. Both routes open their target presenter in a main frame tab.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    using Allabex;
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

    /// <summary>
    /// Конфигуратор справочника "Электронно-цифровые подписи".
    /// </summary>
    public class DictionaryEdsPresenter :
        BaseDictionaryPresenterTemplate<IDictionaryEdsView, DictionaryEdsModel>
    {
        /// <summary>Получает ключ презентера, реализующего <see cref="ISelectable" />, для вызова селектора из
        /// представлений.</summary>
        /// <param name="selectingViewArgs">Аргументы события <see cref="ISelectableView.Selecting"/>
        /// представления.</param>
        /// <returns>Возвращает ключ зависимого презентера, либо <c>null</c>, если вызываемый представлением
        /// презентер не найден.</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Selection is dispatched on the relation ID sent by the view's selecting event.
            switch (selectingViewArgs.RelationID)
            {
                case "SVOD_USER_LIST":
                    // The user list opens in full mode with a fixed tab caption. Unlike the
                    // database users editor, it passes on no outcome identifier from the view.
                    return new SelectablePresenterKey(typeof(Admin.UserAdmPresenter), selectingViewArgs.RelationID,
                                                      new BaseDictionaryIdentifier { OpenMode = BaseDictionaryOpenMode.Full },
                                                      new FrameContext(Core.Views.Abstract.Frame.FrameType.MainFrameTab)
                                                          {
                                                              FrameInfo = new FrameInfo { Text = "Пользователи" }
                                                          });
                case "BUDGET_HIERARCHY":
                    // The budget hierarchy opens with today's date as its version and with version
                    // display turned on; its frame context sets no caption.
                    return new SelectablePresenterKey(
                        typeof(BudgetHierarchy.BudgetHierarchyPresenter),
                        "BUDGET_HIERARCHY",
                        new DomainObjects.ModelIdentifiers.BudgetHierarchy.BudgetHierarchyIdentifier { Version = System.DateTime.Today, ShowVersions = true },
                        new FrameContext(Core.Views.Abstract.Frame.FrameType.MainFrameTab));
                default:
                    // Any other relation is resolved by the base dictionary presenter.
                    return base.GetSelectablePresenterKey(selectingViewArgs);
            }
        }
    }
}
