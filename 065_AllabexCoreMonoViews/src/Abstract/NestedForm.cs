/*
 * A form that can sit inside another control and mirrors its title, icon, size and layout limits
 * onto a host frame. Property-change handlers build partial FormFrameInfo objects and pass them to
 * SyncHostFrame. SyncHostFrame forwards them only when syncing is not suppressed, a host frame
 * exists and the form has a parent. Closing asks descendant nested forms first, so any of them can
 * cancel. On close, descendant forms are detached and closed, and the host frame is closed with
 * the same reason.
 */
using System;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoControls;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Core.MonoViews.Abstract
{
	public class NestedForm : MonoForm
	{
		/// <summary>
		/// While true, Parent assignments are ignored and size and parent changes are not pushed to
		/// the host frame.
		/// </summary>
		public bool IsCapturing;
		private bool suppressSyncHostFrame;
		/// <summary>
		/// Set by an enclosing form's close pass, so this form's own closing logic does nothing
		/// when that parent closes it.
		/// </summary>
		internal bool SuppressFormClosing;

		public bool SuppressSyncHostFrame
		{
			get { return suppressSyncHostFrame; }
			set { suppressSyncHostFrame = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new MonoControl Parent
		{
			get
			{
				return base.Parent;
			}
			set
			{
				if (IsCapturing)
					return;
				base.Parent = value;
			}
		}

		internal void InternalOnFormClosing(MonoFormClosingEventArgs e)
		{
			OnFormClosing(e);
		}

		/// <summary>
		/// Every descendant NestedForm is asked first. The first one that sets Cancel stops the
		/// pass before this form's base handler or OnFormViewClosing runs.
		/// </summary>
		protected override void OnFormClosing(MonoFormClosingEventArgs e)
		{
			if (SuppressFormClosing)
				return;
			foreach (var child in ControlUtils.FindControls(this, (c => c is MonoForm), searchAllChildren: true, exceptFoundChildren: false))
			{
				var childForm = (MonoForm)child;
				var nestedForm = childForm as NestedForm;
				if (nestedForm != null)
				{
					nestedForm.OnFormClosing(e);
					if (e.Cancel)
						return;
				}
			}
			base.OnFormClosing(e);
			if (e.Cancel)
				return;
			OnFormViewClosing(this, e);
		}

		protected virtual void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
		{
		}

		protected virtual void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
		{
		}

		protected virtual IMonoFrame HostFrame
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// All three conditions must hold; an unparented form or one with no host frame keeps its
		/// changes local.
		/// </summary>
		protected void SyncHostFrame(FormFrameInfo frameInfo)
		{
			if (!SuppressSyncHostFrame && HostFrame != null && Parent != null)
			{
				HostFrame.ApplyFrameInfo(frameInfo);
			}
		}

		/// <summary>
		/// Each descendant form is marked so its closing handler is skipped, then hidden, detached
		/// and closed. After that, if this form is still hosted, it leaves its parent before the
		/// host frame is closed with the same close reason.
		/// </summary>
		protected override void OnFormClosed(MonoFormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			OnFormViewClosed(this, e);

			MonoControl[] children = ControlUtils.FindControls(this, (c => c is MonoForm), searchAllChildren: true, exceptFoundChildren: false);
			try
			{
				foreach (var child in children)
				{
					var childForm = (MonoForm)child;

					var nestedForm = childForm as NestedForm;
					if (nestedForm != null)
						nestedForm.SuppressFormClosing = true;

					childForm.Hide();
					childForm.Parent = null;

					childForm.Close();
				}
			}
			finally
			{
			}

			if (HostFrame != null && Parent != null)
			{
				Parent = null;
				HostFrame.Close(e.CloseReason);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			SyncHostFrame(new FormFrameInfo { Text = Text });
        }

        protected override void OnSizeChanged(EventArgs e)
        {
			base.OnSizeChanged(e);
			if (IsCapturing)
				return;
			SyncHostFrame(new FormFrameInfo { Size = Size });
        }

        protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (IsCapturing)
				return;
            var icon = ResolveIcon();
			// A parent change sends the full frame state, so a newly attached host frame gets
			// every value at once; the icon is cloned, giving the frame its own copy.
			SyncHostFrame(new FormFrameInfo
                             	{
                             		Text = Text,
                             		Icon = icon == null ? null : (Icon)icon.Clone(),
                             		Size = ResolveSize(),
                             		Location = ResolveLocation(),
									MinimumSize = ResolveMinimumSize(),
									MaximumSize = ResolveMaximumSize(),
									AutoScrollMinSize = ResolveAutoScrollMinSize()
                             	});
		}

		/// <summary>
		/// The Resolve methods supply what OnParentChanged sends; subclasses override them to
		/// return stored values instead of the live form properties.
		/// </summary>
		protected virtual Icon ResolveIcon()
		{
            return Icon == null ? null : (Icon)Icon.Clone();
		}

		protected virtual bool ResolveMinimizeBox()
		{
            return MinimizeBox;
		}

		protected virtual bool ResolveMaximizeBox()
		{
            return MaximizeBox;
		}

		protected virtual MonoFormBorderStyle ResolveFormBorderStyle()
		{
		    return FormBorderStyle;
		}

		protected virtual Size ResolveSize()
		{
		    return Size;
		}

		protected virtual Size ResolveMinimumSize()
		{
		    return MinimumSize;
		}

		protected virtual Size ResolveMaximumSize()
		{
		    return MaximumSize;
		}

		protected virtual Size ResolveAutoScrollMinSize()
		{
		    return AutoScrollMinSize;
		}

		protected virtual Point ResolveLocation()
		{
		    return Location;
		}
	}
}
