using Allabex.Core.Data;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract
{
    /// <summary>
    /// A presenter of either generation (<see cref="Presenters.Presenter"/> or a simple presenter) as
    /// the tasks and other presenters see it: its view and its data source.
    /// </summary>
    public interface IBasePresenter
    {
        IView View { get; }

        DataSource DataSource { get; }
    }
}
