using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.UI;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// Opens the view of the trace of the server's events to a file for its data source
    /// (<see cref="SimplePresenter.Parent"/>).
    /// </summary>
    public class SqlTraceFilePresenter : SimplePresenter
    {
        public ISqlTraceFileView View { get; private set; }

        public override void Opened(object result)
        {
            base.Opened(result);
            View = Views.ViewProvider.ResolveView<ISqlTraceFileView>();
            DesktopViewExtender.Open(View, ViewContext);
        }
    }
}
