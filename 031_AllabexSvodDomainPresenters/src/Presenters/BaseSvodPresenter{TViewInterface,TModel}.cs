using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Базовый класс для презентера «Свод»
    /// </summary>
    /// <typeparam name="TViewInterface">Тип интерфейса представления</typeparam>
    /// <typeparam name="TModel">Тип домен-модели</typeparam>
    public abstract class BaseSvodPresenter<TViewInterface, TModel>
        : BaseSvodPresenter<TViewInterface, TModel, SvodPresenterDeps<TViewInterface, TModel>>
        where TViewInterface : IView
        where TModel : IAsyncModel
    {
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="BaseSvodPresenter{TViewInterface, TModel}"/>
        /// </summary>
        protected BaseSvodPresenter(SvodPresenterDeps<TViewInterface, TModel> deps)
            : base(deps) { }
    }
}
