using System;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.Views.Abstract
{
    /// <summary>
    /// Opens views on the desktop: a view with a frame context gets a frame of the context's kind
    /// (<see cref="FrameProvider"/>), is placed in the frame's container, drawn and shown with the
    /// frame; a view with another context is drawn and shown by itself.
    /// </summary>
    public static class DesktopViewExtender
    {
        public static void Open(IView view, ViewContext.ViewContext viewContext)
        {
            Open(view, viewContext, null);
        }

        public static void Open(IView view, ViewContext.ViewContext viewContext, IViewState viewState)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            if (viewContext == null)
                throw new ArgumentNullException("viewContext");

            view.ViewContext = viewContext;
            if (!view.IsInitialized)
            {
                view.Configure();
                view.IsInitialized = true;
            }

            var frameContext = viewContext as ViewContext.FrameContext;
            if (frameContext == null)
            {
                view.LoadView(viewState);
                view.ShowView(viewState);
                return;
            }

            var frame = FrameProvider.CreateFrame(frameContext.FrameType);
            frame.Init(frameContext.FrameInfo);
            frameContext.Frame = frame;
            frameContext.HostContainer = frame.HostContainer;

            view.LoadView(viewState);
            frame.ShowWithView(() => view.ShowView(viewState), viewContext.ViewShowMode);
        }
    }
}
