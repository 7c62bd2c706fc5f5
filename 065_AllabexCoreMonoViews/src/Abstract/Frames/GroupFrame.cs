/*
 * Hosts a frame as a group in one of two explorer bars, chosen by the frame info. Init adds the
 * group, and the bar's GroupRemoving and GroupRemoved events are forwarded only for that group.
 * Show only raises m_shown for hooks registered through HookShown. While work runs, a loading gif
 * can replace the group's header image, and StopAnimation puts back the image it is given.
 */
using System;
using System.Drawing;
using Allabex.Core.Events;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ExplorerBar;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.ExplorerBar;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	/// <summary>
	/// Фрейм групп ExplorerBar MONO.
	/// </summary>
	public class GroupFrame : MonoFrame
	{
		private ClosableExplorerBarGroup m_hostGroup;
        private KSExplorerBar m_explorerBar;
		private EventHandler m_shown;

		/// <summary>
		/// Defaults to true; a change is pushed to the group's AllowClose, so the setter needs Init
		/// to have created m_hostGroup.
		/// </summary>
		private bool m_closeBox = true;
		public override bool CloseBox
		{
			get
			{
				return m_closeBox;
			}
			set
			{
				if (m_closeBox != value)
				{
					m_closeBox = value;
                    m_hostGroup.AllowClose = value;
				}
			}
		}

		public override FrameType FrameType
		{
			get
			{
				return FrameType.ExplorerBarGroup;
			}
		}

		public GroupFrame()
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
				if (!Equals(frameInfo.Text, null)) m_hostGroup.Text = info.Text;
				if (!Equals(frameInfo.Icon, null))
				{
				    // The icon is turned into a bitmap and placed on the group header through
				    // SetIcon.
				    SetIcon(info.Icon.ToBitmap());
				}
			}
		}

		public override void Init(FrameInfo frameInfo)
		{
			#region  Создание контейнера
			var dataHostContainer = (MonoFrameHostContainer)HostContainer;
			if (frameInfo != null)
			{
                // FirtsLvlExbarDesktop selects the desktop bar, and every other type uses the main
                // bar.
                m_explorerBar = ((GroupFrameInfo)frameInfo).ExplorerType == ExplorerType.FirtsLvlExbarDesktop ? ExplorerBarManager.DesktopExplorerBar : ExplorerBarManager.MainExplorerBar;
				// A fresh GUID keeps names distinct: key Orders becomes Orders.<guid>, so opening
				// the same key twice yields two group names.
				string groupName = string.Format("{0}.{1}", frameInfo.Key, Guid.NewGuid());
				// The group is closable when Closable is unset.
				m_hostGroup = m_explorerBar.AddGroup(frameInfo.Text, groupName, dataHostContainer, frameInfo.Closable.GetValueOrDefault(true));
			}
			#endregion

			base.Init(frameInfo);
		}

		protected override void SubscribeToHostClose()
		{
			m_explorerBar.GroupRemoving += FireClosing;
			m_explorerBar.GroupRemoved += FireClosed;
		}

		private void FireClosing(object sender, MonoCancelableGroupEventArgs e)
		{
			// The bar raises this for every group it holds; only this frame's group is forwarded.
			if (e.Group.Equals(m_hostGroup)) FireFrameClosing(e);

		}

		private void FireClosed(object sender, MonoGroupEventArgs e)
		{
			if (e.Group.Equals(m_hostGroup)) FireFrameClosed(e);
		}

		~GroupFrame()
		{
			Dispose(false);
		}

		protected override void CleanUpManagedResources()
		{
			try
			{
				m_explorerBar.GroupRemoving -= FireClosing;
				m_explorerBar.GroupRemoved -= FireClosed;
			}
			finally
			{
				base.CleanUpManagedResources();
			}
		}

		public override void Show(ViewShowMode viewShowMode)
		{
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
			// Close only disposes; cleanup detaches the handlers from the bar.
			Dispose();
		}

		public override void StartAnimation()
		{
			// m_animatedImage acts as a guard: a loader is added only while none is active, and
			// StopAnimation clears it.
			if (m_hostGroup != null && m_animatedImage == null)
			{
                var image = ImageUtils.Clone2(ResourceProvider.ResourceProvider.LoadImage("ajax-loader4.gif"));
			    // The CanAnimate result is kept in the image's Tag, and the header shows the
			    // loader only when animation is possible.
			    var g = ImageAnimator.CanAnimate(image);
                image.Tag = g;
                if (g)
				{
					m_animatedImage = image;

					m_hostGroup.Settings.AppearancesSmall.HeaderAppearance.Image = image;
				}
			}
		}

		public override void StopAnimation(Image image)
		{
			if (m_animatedImage != null)
			{
			    // The given image replaces the loader only after a started animation; otherwise
			    // the call does nothing.
			    SetIcon(image);
				m_animatedImage = null;
			}
		}

	    public override void SetIcon(Image image)
	    {
	        if (m_hostGroup != null)
	        {
	            m_hostGroup.Settings.AppearancesSmall.HeaderAppearance.Image = image;
	        }
	    }

	    public override void HookShown(Action action)
		{
			EventHandlerUtils.SubscribeToOnceTriggered(h => m_shown += h, (h, args) => m_shown -= h, (s, args) => action());
		}
	}
}
