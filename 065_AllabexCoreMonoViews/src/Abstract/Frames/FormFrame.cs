/*
 * Base for frames that live in a form supplied by a subclass through CreateHostForm. Init stores
 * the frame info, creates the form and fills a missing title from the host container before
 * calling base.Init with null. InitContainer takes the form's host container and sets its Frame to
 * this frame. ApplyFrameInfo copies each set FormFrameInfo value onto the form. Closing is
 * reported through the form's FormClosing and FormClosed events, and Close closes the form before
 * disposing the frame.
 */
using System;
using System.Drawing;
using Allabex.Core.Events;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract.HostForm;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	/// <summary>
	/// Форм-фрейм MONO.
	/// </summary>
	public abstract class FormFrame : MonoFrame
	{
		private HostForm.HostForm m_hostForm;
		protected abstract HostForm.HostForm CreateHostForm(FrameInfo frameInfo);
        
		public virtual HostForm.HostForm HostForm
		{
			get
			{
				return m_hostForm;
			}
		}

		/// <summary>
		/// Starts true; the setter calls SetCloseBox only on an actual change, and the base
		/// SetCloseBox does nothing.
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
					SetCloseBox(value);
				}
			}
		}

		protected FormFrame()
			: base()
		{
		}

		protected virtual void SetCloseBox(bool newCloseBox)
		{
		}


		protected override void InitContainer()
		{
			// Assumes the form's container is a MonoFrameHostContainer that also implements
			// IHostContainer.
			HostContainer = (IHostContainer)HostForm.HostContainer;
			((MonoFrameHostContainer)HostContainer).Frame = this;
		}

		/// <summary>
		/// Применяет общие параметры фрейма из объекта.
		/// </summary>
		public override void ApplyFrameInfo(FrameInfo frameInfo)
		{
			base.ApplyFrameInfo(frameInfo);
			// A null frame info stays null through the cast; an object of any other
			// non-FormFrameInfo type throws.
			FormFrameInfo info = (FormFrameInfo)frameInfo;

			if (info != null)
			{
				if (!Equals(frameInfo.Text, null)) HostForm.Text = info.Text;
				if (!Equals(frameInfo.Icon, null)) HostForm.Icon = info.Icon;

				// Each nullable setting is applied only when it has a value, since
				// Nullable.Equals(null) is true for an empty one.
				if (!info.Location.Equals(null)) HostForm.Location = info.Location.GetValueOrDefault();
				// Enums are mapped by position: the integer value indexes Enum.GetValues of the
				// Mono enum, so value 2 becomes the third value in that order.
				if (!info.WindowState.Equals(null)) HostForm.WindowState = (MonoFormWindowState)Enum.GetValues(typeof(MonoFormWindowState)).GetValue((int)info.WindowState.GetValueOrDefault());
				if (!info.BorderStyle.Equals(null)) HostForm.FormBorderStyleResolved = (MonoFormBorderStyle)Enum.GetValues(typeof(MonoFormBorderStyle)).GetValue((int)info.BorderStyle.GetValueOrDefault());
				if (!info.MinimumSize.Equals(null)) HostForm.MinimumSizeResolved = info.MinimumSize.GetValueOrDefault();
				if (!info.MaximumSize.Equals(null)) HostForm.MaximumSizeResolved = info.MaximumSize.GetValueOrDefault();
				if (!info.AutoScrollMinSize.Equals(null)) HostForm.AutoScrollMinSizeResolved = info.AutoScrollMinSize.GetValueOrDefault();
				// WindowState is applied above, so a frame info asking for a maximized or
				// minimized window skips the size entirely. The form is resized only when the new
				// size differs from the current one.
				if (!info.Size.Equals(null) && HostForm.WindowState == MonoFormWindowState.Normal)
				{
					var size = info.Size.GetValueOrDefault() + (HostForm.Size - HostForm.Size);
					if (!size.Equals(HostForm.Size))
					{
						HostForm.Size = size;
					}
				}
			}
		}

		public override void Init(FrameInfo frameInfo)
		{
			FrameInfo = frameInfo;
			m_hostForm = CreateHostForm(frameInfo);
			if(frameInfo!=null)
			{
				if(string.IsNullOrEmpty(frameInfo.Text))
				{
					// A null or empty title is replaced by the container's text, written both to
					// the form and back into the frame info.
					m_hostForm.Text = frameInfo.Text = HostContainer.Text;
				}
			}
			base.Init(null);
		}

		protected override void SubscribeToHostClose()
		{
			HostForm.FormClosing += FireClosing;
			HostForm.FormClosed += FireClosed;
		}

		protected void FireClosed(object sender, MonoFormClosedEventArgs e)
		{
			FireFrameClosed(e);
		}

		protected void FireClosing(object sender, MonoFormClosingEventArgs e)
		{
			FireFrameClosing(e);
		}

		~FormFrame()
		{
			Dispose(false);
		}

		protected override void CleanUpManagedResources()
		{
			try
			{
				// Virtual so that subclasses can change how the form's events are detached; the
				// finally still runs base cleanup.
				UnsubscribeFromHostClose();
			}
			finally
			{
				base.CleanUpManagedResources();
			}
		}

        protected virtual void UnsubscribeFromHostClose()
        {
            HostForm.FormClosing -= FireClosing;
            HostForm.FormClosed -= FireClosed;
        }


		public override void Close()
		{
			Close(MonoCloseReason.UserClosing);
		}

		public override void Close(MonoCloseReason closeReason)
		{
			// The form is closed first, then SuppressFormClosing is set, and Dispose finally
			// detaches the closing handlers through CleanUpManagedResources.
			HostForm.Close();
			HostForm.SuppressFormClosing = true;
			Dispose();
		}

		public override void StartAnimation()
		{
		}

		public override void StopAnimation(Image image)
		{
		}

		public override void Show(ViewShowMode viewShowMode)
		{
            //Переход в обычный дисплей
            if (HostForm.Visible)
            {
                // Only an already visible form is restored from Minimized and gets Shown raised
                // again; subclasses decide how a hidden form is first shown.
                if (HostForm.WindowState == MonoFormWindowState.Minimized)
                {
                    HostForm.WindowState = MonoFormWindowState.Normal;
                }
                HostForm.FireShown();
            }
		}

		
		public override void HookShown(Action action)
		{
			// Hooks run on the form's Shown event, which Show raises through FireShown for a
			// visible form.
			EventHandlerUtils.SubscribeToOnceTriggered(h => HostForm.Shown += h, (h, args) => HostForm.Shown -= h, (s, args) => action());
		}
	}
}
