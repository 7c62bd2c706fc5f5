#if __MonoCS__
using System;
using System.Drawing;

using Allabex.Core.DomainModels;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	/// <summary>
	/// Абстрактный класс, представляющий базовый стандартного поведения фрейма в windows-приложении.
	/// </summary>
	public abstract class MonoFrame : BaseFrame, IMonoFrame
    {
        #region Свойства
		/// <summary>
		/// Отображает или скрывает кнопку закрытия окна
		/// </summary>
		/// <value>
		/// <c>true</c> если [close box]; otherwise, <c>false</c>.
		/// </value>
		public abstract bool CloseBox { get; set; }
		#endregion Свойства

		/// <summary>
		/// Создает экземпляр класса <see cref="MonoFrame"/>.
		/// </summary>
		protected MonoFrame()
		{
		}

		#region Методы

		/// <summary>
		/// Закрывает фрейм.
		/// </summary>
		/// <param name="closeReason">The close reason.</param>
		public abstract void Close(MonoCloseReason closeReason);

		/// <summary>
		/// Send a wrapped background action to the background
		/// </summary>
		/// <param name="bghandler">Interface to work with background</param>
		/// <param name="message">Message to show</param>
		/// <param name="asyncAction">action to invoke background implementation</param>
		/// <param name="viewShowMode">View show mode of this frame</param>
		/// <returns>async Result</returns>
		public override IAsyncResult SendToBackground(
			IBackgroundHandlerInViewContext bghandler,
			string message,
			Func<string, IAsyncResult> asyncAction,
			ViewShowMode viewShowMode)
		{
			CloseBox = bghandler == null
						   ? true //show always in show to background
						   : bghandler.CancelPolicy != CancelPolicy.Prohibited;
			Show(viewShowMode);
			StartAnimation();
			return HostContainer.SendToBackground(bghandler, message, asyncAction);
		}


		/// <summary>
		/// Clear animation and other async-on resources
		/// </summary>
		/// <param name="error">optional error to show</param>
		/// <param name="cancelled">was cancelled </param>
		/// <returns>true, if no more updates expected, and frame could be closed</returns>
		public override bool BringToForeground(Exception error, bool cancelled)
		{
			Image img = error != null
							&& HostContainer.CanRetryBackgroundCommand ? ResourceProvider.ResourceProvider.LoadImage("warning")
														 : FrameInfo.Icon.ToBitmap();
			StopAnimation(img);
			CloseBox = true;

			bool closeFrame = (error == null && cancelled
								|| error != null && !HostContainer.CanRetryBackgroundCommand)
							  && ((MonoHostContainer.MonoHostContainer)this.HostContainer).NestedForm == null;
			if (closeFrame)
			{
				Close();
			}
			return closeFrame || error == null && !cancelled;
		}

		/// <summary>
		/// Изменяет иконку
		/// </summary>
		/// <param name="image">The image.</param>
		public virtual void SetIcon(Image image)
		{
		}


		/// <summary>
		/// создание контейнера.
		/// </summary>
		protected override void InitContainer()
		{
			var container = new MonoFrameHostContainer(FrameType);
			container.Dock = MonoDockStyle.Fill;
			HostContainer = container;
			((MonoFrameHostContainer)HostContainer).Frame = this;
		}

		/// <summary>
		/// синхронизирует уже созданный вид с параметром frameInfo,
		/// например, чтобы правильно отображать заголовок, когда вид не открывается заново.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		public override void SyncNestedView(
			FrameInfo frameInfo)
		{
			var nested = ((MonoFrameHostContainer)HostContainer).NestedForm as NestedFormView;
			if (nested != null)
			{
				nested.ApplyFrameInfo(frameInfo);
			}
		}

	    #endregion Методы
    }
}
#endif
