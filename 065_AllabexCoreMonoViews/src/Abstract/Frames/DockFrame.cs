/*
 * Hosts a frame as a pane of the global dock manager. Init wraps the host container in a
 * MonoDockableControlPane, and Show puts that pane into a suitable dock area, creating a floating
 * area if none matches, then shows or activates it. Close removes the pane from the area that
 * holds it and disposes the frame. CommonUI.DockManager raises closing events for every pane, so
 * this frame forwards only those for its own pane and detaches from the manager during cleanup.
 */
using System;
using System.Drawing;
using System.Linq;
using Allabex.Core.Events;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	/// <summary>
	/// Док-фрейм MONO.
	/// </summary>
	public class DockFrame : MonoFrame
	{
		/// <summary>
		/// Created in Init only when frame info is given; Show dereferences it without a check.
		/// </summary>
		private MonoDockableControlPane m_hostPane;
		private EventHandler m_shown;

		/// <summary>
		/// Информация о фрейме. Вложенный типизированный объект.
		/// </summary>
		public DockFrameInfo DockFrameInfo { get { return (DockFrameInfo)FrameInfo; } }

		private bool m_closeBox;
		public override bool CloseBox
		{
			get
			{
				return m_closeBox;
			}
			set
			{
				m_closeBox = value;
			}
		}

		public override FrameType FrameType
		{
			get
			{
				return FrameType.DockWindow;
			}
		}

		public DockFrame()
			: base()
		{

		}

		/// <summary>
		/// Применяет общие параметры фрейма из объекта.
		/// </summary>
		public override void ApplyFrameInfo(FrameInfo frameInfo)
		{
			base.ApplyFrameInfo(frameInfo);
			FrameInfo info = frameInfo;

			if (info != null)
			{
				// Only the title reaches the pane; null frame info or null text leaves it
				// unchanged.
				if(!Equals(frameInfo.Text, null)) m_hostPane.Text = info.Text;
			}
		}

		public override void Init(FrameInfo frameInfo)
		{
			#region  Создание контейнера
			MonoFrameHostContainer dataHostContainer = (MonoFrameHostContainer)HostContainer;
			if (frameInfo != null)
			{
				string paneName = frameInfo.Text;
				// The frame info text is passed both as the pane name and as its caption; the pane
				// is built before base.Init runs.
				m_hostPane = new MonoDockableControlPane(paneName, frameInfo.Text, dataHostContainer);
			}
			#endregion

			base.Init(frameInfo);
		}

		protected override void SubscribeToHostClose()
		{
			// These fire for all panes on the manager, so the handlers below compare the pane with
			// m_hostPane.
			CommonUI.DockManager.PaneClosing += FireClosing;
			CommonUI.DockManager.PaneClosed += FireClosed;
		}

		private void FireClosing(object sender, PaneClosingEventArgs e)
		{
			if (e.Pane.Equals(m_hostPane)) FireFrameClosing(e);

		}

		private void FireClosed(object sender, PaneClosedEventArgs e)
		{
			if (e.Pane.Equals(m_hostPane)) FireFrameClosed(e);
		}

		~DockFrame()
		{
			Dispose(false);
		}
		protected override void CleanUpManagedResources()
		{
			try
			{
				// The manager holds these handlers, so without removing them it would keep this
				// frame reachable and keep calling it after disposal.
				CommonUI.DockManager.PaneClosing -= FireClosing;
				CommonUI.DockManager.PaneClosed -= FireClosed;
			}
			finally
			{
				// The finally block makes base cleanup run even if detaching throws.
				base.CleanUpManagedResources();
			}
		}
  
		public override void Show(ViewShowMode viewShowMode)
        {
            // Placement runs only while the pane is not yet in a dock area.
            if (m_hostPane.MonoDockAreaPane == null)
            {
                // Because && binds tighter than ||, an area matches if its key equals
                // ParentAreaPaneKey, or if it floats and is neither explorer bar area. The first
                // match in DockAreas order wins, so an earlier floating area can be chosen over
                // the keyed one.
                var parent = CommonUI.DockManager.DockAreas.All.OfType<MonoDockAreaPane>().Where(dap => dap.Key.Equals(DockFrameInfo.ParentAreaPaneKey) || dap.DockedLocation == DockedLocation.FloatingWindow && !dap.Key.Equals("MainExplorerBar") && !dap.Key.Equals("DesktopExplorerBar")).FirstOrDefault();
                if (parent == null)
                {
					// не найдено подходящего контейнера
					parent = new MonoDockAreaPane(DockedLocation.FloatingWindow, m_hostPane.Key);
					CommonUI.DockManager.DockAreas.Add(parent);
                }

                parent.Panes.Add(m_hostPane);
                // Mapped by position: the ChildPaneMode integer indexes Enum.GetValues of
                // ChildPaneStyle, so 1 picks the second value in that order. ChildPaneMode must
                // have a value.
                parent.ChildPaneStyle = (ChildPaneStyle)Enum.GetValues(typeof(ChildPaneStyle)).GetValue((int)DockFrameInfo.ChildPaneMode.Value);
            }

            // Show both shows and activates the pane, and ModelessChild only shows it. Any other
            // mode leaves the pane untouched but still raises m_shown.
            if (viewShowMode == ViewShowMode.Show || viewShowMode == ViewShowMode.ModelessChild)
            {
                m_hostPane.Show();
            }
            if (viewShowMode == ViewShowMode.Show)
            {
                m_hostPane.Activate();
            }

            //Показать фрейм
            if (m_shown != null)
            {
                m_shown(this, new EventArgs());
            }
		}
		public override void Close()
		{
			Close(MonoCloseReason.UserClosing);
		}
		public override void Close(MonoCloseReason closeReason)
		{
			// The pane's MonoDockAreaPane is always null here (Parent is never set), so the area
			// that holds it is looked up the way Show found it.
			var area = m_hostPane == null ? null : CommonUI.DockManager.DockAreas.All.OfType<MonoDockAreaPane>().FirstOrDefault(dap => dap.Panes.Contains(m_hostPane));
			if (area != null)
			{
				area.Panes.Remove(m_hostPane);
			}
			Dispose();
		}

		public override void StartAnimation()
        {
		}

		public override void StopAnimation(Image image)
        {
		}

		public override void HookShown(Action action)
		{
			// The helper receives delegates that add and remove a handler on m_shown, plus the
			// handler that calls action; m_shown is raised at the end of Show.
			EventHandlerUtils.SubscribeToOnceTriggered(h => m_shown += h, (h, args) => m_shown -= h, (s, args) => action());
		}
    }
}
