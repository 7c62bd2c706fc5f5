/*
 * Main form frame whose modal Show of a hidden form starts the application loop with that form.
 * Until the form is visible, background work is deferred to the form's Shown event instead of
 * starting at once.
 */
using System;
using Allabex.Core.MonoControls;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	/// <summary>
	/// Класс главного фрейма формы. Обрабатывает события конечного приложения.
	/// </summary>
	public abstract class MainFormFrame : FormFrame
	{
		protected MainFormFrame()
			: base()
		{

		}

		/// <summary>
		/// Показывает фрейм.
		/// </summary>
		public override void Show(ViewShowMode viewShowMode)
		{
            base.Show(viewShowMode);
			// Reached after base.Show, which only handles a visible form; a hidden form in a
			// non-modal mode stays hidden.
			if (!HostForm.Visible)
			{
				//Работает только для главного фрейма, т.к. по факту выполняет полный запуск приложения.
				if (viewShowMode == ViewShowMode.Modal)
				{
                    // The synchronization context is set up and recorded as the main thread
                    // context before Application.Run receives the form.
                    Application.InitSynchronizationContext();
				    SynchronizationContexts.MainThreadSynchronizationContext = System.Threading.SynchronizationContext.Current;
					Application.Run(HostForm);
				}
			}
		}

        public override void ShowWithView(Action showView, ViewShowMode viewShowMode)
        {
            if (showView != null)
            {
                // The view callback is hooked before Show so it runs on the form's Shown event.
                HookShown(showView);
            }
            Show(viewShowMode);
        }

        public override IAsyncResult SendToBackground(IBackgroundHandlerInViewContext bghandler, string message, 
            Func<string, IAsyncResult> asyncAction, ViewShowMode viewShowMode)
        {
            if (!HostForm.Visible)
            {
                // The close box is enabled only when the handler's cancel policy is not None.
                CloseBox = bghandler.CancelPolicy != CancelPolicy.None;
                Action act = () =>
                    {
                        StartAnimation();
                        HostContainer.SendToBackground(bghandler, message, asyncAction);
                    };

                // Animation and the background send wait for the Shown event, and this path
                // returns null instead of an IAsyncResult.
                HookShown(act);
                Show(viewShowMode);
                return null;
            }
            return base.SendToBackground(bghandler, message, asyncAction, viewShowMode);
        }
    }
}
