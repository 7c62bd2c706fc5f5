using System;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// Opens the error log view with the files to send to support.
    /// </summary>
    public class ErrorLogPresenter : IDisposable
    {
        public IErrorLogView View { get; private set; }

        /// <summary>
        /// Opens the error log view in the frame of <paramref name="frameContext"/>; a default frame
        /// is a dialog over the main window.
        /// </summary>
        public void Open(FrameContext frameContext, IViewState viewState)
        {
            if (frameContext.FrameType == FrameType.Default)
            {
                frameContext.FrameType = FrameType.Modal;
                frameContext.ViewShowMode = ViewShowMode.ForegroundAndActivate;
            }
            View = Views.ViewProvider.ResolveView<IErrorLogView>();
            DesktopViewExtender.Open(View, frameContext, viewState);
        }

        public void Dispose()
        {
            var disposable = View as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }
    }
}
