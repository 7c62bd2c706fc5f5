using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// An async presenter with a view and the model it shows; it works on the model's data source.
    /// </summary>
    public abstract class BasePresenter<TView, TModel> : BasePresenter<TView>
        where TView : IView
    {
        private DataSource m_dataSource;

        protected BasePresenter(BasePresenterDeps<TView, TModel> deps) : base(deps)
        {
            Model = deps.Model;
        }

        public TModel Model { get; }

        /// <summary>
        /// The data source set by the host, else the model's.
        /// </summary>
        public override DataSource DataSource
        {
            get { return m_dataSource ?? (Model as IBaseModel)?.DataSource; }
            set { m_dataSource = value; }
        }

        protected override IBaseModel GetModel()
        {
            return Model as IBaseModel;
        }
    }
}
