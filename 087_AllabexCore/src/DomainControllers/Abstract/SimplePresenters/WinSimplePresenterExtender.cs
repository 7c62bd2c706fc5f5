using System;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// Runs a simple presenter of a desktop application in the background, with the handler kind
    /// its view context names; an error is shown under the model's title.
    /// </summary>
    public class WinSimplePresenterExtender : ISimplePresenterExtender
    {
        private const int OPEN = 1;

        private readonly SimplePresenter m_presenter;
        private IBackgroundHandler m_handler;

        public WinSimplePresenterExtender(SimplePresenter presenter)
        {
            m_presenter = presenter;
        }

        public void BeginOpen()
        {
            m_handler = MTManager.GetBGHandler(m_presenter.ViewContext.BGHandlerType, m_presenter, OPEN,
                new BackgroundHelper(Execute), Completed, Failed);
            if (m_handler != null)
                m_handler.ExecuteOperation(m_presenter.SimpleModel.Title);
        }

        private bool Execute(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            return m_presenter.Execute(bghandler, out result);
        }

        private void Completed(object sender, CompleteState state)
        {
            if (state == CompleteState.Success)
                m_presenter.Opened(m_handler.Result);
        }

        private void Failed(object sender, Exception error)
        {
            ErrorHelper.ShowError(m_presenter.SimpleModel.Title, error);
        }
    }
}
