/*
 * Presents a control tree as a GTK top-level window and keeps a GTK dialog alongside it. Most
 * property setters write the same value to both. Show puts the form's Bin widget into the window;
 * ShowDialog puts it into the dialog's VBox, runs a modal loop, and hooks every button so a click
 * can end it with a result kept in the dialog's Data table. Closing raises the cancellable Closing
 * and FormClosing events, then Closed and FormClosed, then destroys both windows and disposes the
 * form. A form becomes an MDI container by holding a MonoMdiClient, and an MDI child records its
 * parent in the property store. MonoFormCollection is a list of forms guarded by one static lock.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Utils;
using Gtk;
using System.Collections.Generic;
using Icon = System.Drawing.Icon;

namespace Allabex.Core.MonoControls
{
	public class MonoForm : MonoContainerControl
	{
		/// <summary>
		/// Property-store key for the active MDI child; ActiveMdiChildInternal is the only place
		/// that reads or writes it.
		/// </summary>
		private static readonly int PropActiveMdiChild = MonoPropertyStore.CreateKey();
		/// <summary>
		/// Show and ShowDialog read this at show time; CenterParent is handled like CenterScreen,
		/// so both center on the screen.
		/// </summary>
		private MonoFormStartPosition m_startPosition = MonoFormStartPosition.CenterScreen;
		private static readonly int PropFormMdiParent = MonoPropertyStore.CreateKey();
		/// <summary>
		/// Loaded once from an embedded resource; the constructor assigns it and the Icon setter
		/// falls back to it on null.
		/// </summary>
		private static readonly Icon DefaultIcon = ImageUtils.PixbufToIcon (Gdk.Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.form.ico"));
		/// <summary>
		/// Keys into base.Events: each event's add/remove accessors and its On... method use the
		/// same object, and only its identity matters.
		/// </summary>
		private static readonly object DeactivateEvent = new object();
		private static readonly object ActivatedEvent = new object();
		private static readonly object LoadEvent = new object();
		private static readonly object ShownEvent = new object();
		private static readonly object ClosingEvent = new object();
		private static readonly object ClosedEvent = new object();
		private static readonly object FormClosingEvent = new object();
		private static readonly object FormClosedEvent = new object();
		private static readonly object MDIChildActivate = new object();

		/// <summary>
		/// Show uses m_window and ShowDialog uses m_dialog; both are built in the constructor, and
		/// m_window is set to null by m_window_Destroyed when GTK destroys it, which lets Show
		/// build a new one.
		/// </summary>
		private Gtk.Window m_window;
		private Gtk.Dialog m_dialog;
		private Icon m_icon = null;
		/// <summary>
		/// Starts at 0, and the setter skips equal values, so assigning 0 before any other value
		/// never reaches the GTK windows.
		/// </summary>
		private double m_opacity;

		private MonoFormBorderStyle m_formBorderStyle = MonoFormBorderStyle.Sizable;
		private IMonoButtonControl m_cancelButton;
		private IMonoButtonControl m_acceptButton;
		private MonoDialogResult m_dialogResult;
		private MonoFormWindowState m_windowState;
		private bool m_topMost;
		private bool m_active;
		private bool m_minimizeBox;
		private bool m_maximizeBox;

		public Icon Icon
		{
			set
			{
				// Null resets to the default icon, so after construction the getter does not
				// return null.
				if (value == null)
					value = DefaultIcon;
				// Reference comparison: assigning the same Icon object again skips the pixbuf
				// conversions.
				if (this.m_icon != value)
				{
					this.m_icon = value;
					this.m_window.Icon = ImageUtils.IconToPixbuf (value);
					this.m_dialog.Icon = ImageUtils.IconToPixbuf (value);
				}
			}
			get
			{
				return this.m_icon;
			}
		}

		public double Opacity
		{
			set
			{
				if (this.m_opacity != value)
				{
					this.m_opacity = value;
					this.m_window.Opacity = this.m_opacity;
					this.m_dialog.Opacity = this.m_opacity;
				}
			}
			get
			{
				return this.m_opacity;
			}
		}

		public bool TopLevel
		{
			get
			{
				// True as soon as either GTK window reports itself top-level.
				return (m_window.IsTopLevel || m_dialog.IsTopLevel);
			}
		}

		public new Size Size
		{
			set
			{
				if (value != this.Size)
				{
					base.Size = value;
					// DefaultSize only sets the size a window takes when it is first shown;
					// OnSizeChanged resizes windows that already exist.
					this.m_dialog.DefaultSize = new Gdk.Size(value.Width, value.Height);
					this.m_window.DefaultSize = new Gdk.Size(value.Width, value.Height);
				}
			}
			get
			{
				return base.Size;
			}
		}

		public MonoFormStartPosition StartPosition
		{
			set
			{
				if (value != this.m_startPosition)
				{
					this.m_startPosition = value;
				}
			}
			get
			{
				return m_startPosition;
			}
		}

		public MonoForm[] MdiChildren
		{
			get
			{
				// A form without an MDI client gets an empty array, not null.
				if (m_ctlClient != null)
					return m_ctlClient.MdiChildren;
				return new MonoForm[0];
			}
		}

		internal MonoMdiClient MdiClient
		{
			get
			{
				return m_ctlClient;
			}
		}

		public MonoForm MdiParent
		{
			set
			{
				MdiParentInternal = value;
			}
			get
			{
				return MdiParentInternal;
			}
		}

		private MonoForm MdiParentInternal
		{
			get
			{
				return (MonoForm)Properties.GetObject(PropFormMdiParent);
			}
			set
			{
				MonoForm form = (MonoForm)Properties.GetObject(PropFormMdiParent);
				// Runs when the parent changes, and also when clearing a parent while the form
				// still has a control parent even though no MDI parent is stored.
				if (value != form || (value == null && ParentInternal != null))
				{
					// The form is hidden during the move, and the finally block shows it again
					// even when an ArgumentException is thrown below.
					Visible = false;
					try
					{
						if (value == null)
						{
							// Clearing detaches the form and shows it as its own top-level window
							// through Show.
							ParentInternal = null;
							Show();
						}
						else
						{
							// A form cannot be both container and child, and the new parent must
							// already be a container; both checks throw before anything is stored.
							if (IsMdiContainer)
								throw new ArgumentException();

							if (!value.IsMdiContainer)
								throw new ArgumentException();

							Dock = MonoDockStyle.None;
							// Stored before ParentInternal is assigned; AssignParent keeps a
							// stored MDI parent only while the form's parent is that parent's
							// MdiClient.
							Properties.SetObject(PropFormMdiParent, (value));
							ParentInternal = (value.MdiClient);

							if (ParentInternal.IsHandleCreated && IsMdiChild && IsHandleCreated)
							{

							}
						}
					}
					finally
					{
						Visible = true;
					}
				}
			}
		}

		public bool IsMdiChild
		{
			get
			{
				// Being an MDI child depends only on the stored MDI parent, not on the control's
				// actual parent.
				return (Properties.GetObject(PropFormMdiParent) != null);
			}
		}

		[DefaultValue (true)]
		public bool ShowInTaskbar {
			get;
			set;
		}

		/// <summary>
		/// Set and cleared only by MonoControlCollection Add and Remove, so IsMdiContainer follows
		/// whether an MDI client sits among the controls.
		/// </summary>
		private MonoMdiClient m_ctlClient;

		public bool IsMdiContainer
		{
			set
			{
				if (value != IsMdiContainer)
				{
					// The add goes through MonoControlCollection.Add, which stores the client in
					// m_ctlClient, and it throws if this form is itself an MDI child.
					if (value)
						Controls.Add(new MonoMdiClient());
					else
					{
						// The active child is cleared before the client is disposed.
						ActiveMdiChildInternal = null;
						m_ctlClient.Dispose();
					}
					Invalidate();
				}
			}
			get
			{
				return (m_ctlClient != null);
			}
		}


		public MonoDialogResult DialogResult
		{
			set
			{
				// Values outside the range passed to IsEnumValid, from None up to 7, throw
				// InvalidEnumArgumentException and leave the stored result unchanged.
				if (!MonoClientUtils.IsEnumValid(value, (int)value, (int)MonoDialogResult.None, 7))
				{
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoDialogResult));
				}
				// Setting a result does not close anything; DialogButtonClick and Close copy it
				// into the dialog's Data table, where ShowDialog reads it.
				m_dialogResult = value;
			}
			get
			{
				return m_dialogResult;
			}
		}

		public MonoFormBorderStyle FormBorderStyle
		{
			get
			{
				return m_formBorderStyle;
			}
			set
			{
				m_formBorderStyle = value;
				// Each case sets resizability and a window-type hint on both windows, and
				// FixedSingle and Fixed3D share the same settings; None changes only m_window's
				// decoration and m_dialog's resizability.
				switch (value)
				{
					case MonoFormBorderStyle.FixedDialog:
						m_window.Resizable = false;
						m_window.TypeHint = Gdk.WindowTypeHint.Dialog;
						m_dialog.Resizable = false;
						m_dialog.TypeHint = Gdk.WindowTypeHint.Dialog;
						break;
					case MonoFormBorderStyle.FixedSingle:
					case MonoFormBorderStyle.Fixed3D:
						m_window.Resizable = false;
						m_window.TypeHint = Gdk.WindowTypeHint.Normal;
						m_dialog.Resizable = false;
						m_dialog.TypeHint = Gdk.WindowTypeHint.Normal;
						break;
					case MonoFormBorderStyle.FixedToolWindow:
						m_window.Resizable = false;
						m_window.TypeHint = Gdk.WindowTypeHint.Utility;
						m_dialog.Resizable = false;
						m_dialog.TypeHint = Gdk.WindowTypeHint.Utility;
						break;
					case MonoFormBorderStyle.None:
						m_window.Decorated = false;
						m_dialog.Resizable = false;
						break;
					case MonoFormBorderStyle.Sizable:
						m_window.Resizable = true;
						m_window.TypeHint = Gdk.WindowTypeHint.Normal;
						m_dialog.Resizable = true;
						m_dialog.TypeHint = Gdk.WindowTypeHint.Normal;
						break;
					case MonoFormBorderStyle.SizableToolWindow:
						m_window.Resizable = true;
						m_window.TypeHint = Gdk.WindowTypeHint.Utility;
						m_dialog.Resizable = true;
						m_dialog.TypeHint = Gdk.WindowTypeHint.Utility;
						break;
				}
			}
		}
		

		public IMonoButtonControl CancelButton
		{
			set
			{
				// A cancel button whose DialogResult is None is given Cancel, so its click ends a
				// dialog with Cancel through DialogButtonClick.
				if (m_cancelButton != value)
				{
					m_cancelButton = value;
					if (m_cancelButton != null)
					{
						if (m_cancelButton.DialogResult == MonoDialogResult.None)
						{
							m_cancelButton.DialogResult = MonoDialogResult.Cancel;
						}
					}
				}
			}
			get
			{
				return m_cancelButton;
			}
		}
		public IMonoButtonControl AcceptButton
		{
			set
			{
				if (m_acceptButton != value)
				{
					m_acceptButton = value;
					// Unlike CancelButton, the accept button gets no default result;
					// DialogButtonClick ends the dialog on it only once the form's DialogResult is
					// no longer None.
					CheckAcceptButton();
				}
			}
			get
			{
				return m_acceptButton;
			}
		}

		public MonoFormWindowState WindowState
		{
			set
			{
				// Maximized and Normal are passed to both GTK windows; the stored value is what
				// the getter returns, whatever the window manager does afterwards.
				switch(value)
				{
					case MonoFormWindowState.Maximized:
						m_window.Maximize();
						m_dialog.Maximize();
						break;
					case MonoFormWindowState.Minimized:
						break;
					case MonoFormWindowState.Normal:
						m_window.Unmaximize();
						m_dialog.Unmaximize();
						break;
				}
				m_windowState = value;
			}

			get
			{
				return m_windowState;
			}
		}

		public bool TopMost
		{
			set
			{
				m_topMost = value;
				// KeepAbove asks the window manager to keep each window above the others.
				m_window.KeepAbove = value;
				m_dialog.KeepAbove = value;
			}

			get
			{
				return this.m_topMost;
			}
		}

		public MonoForm ActiveMdiChild
		{
			get
			{
				MonoForm form1 = ActiveMdiChildInternal;
				// The stored child may be hidden or disabled; only a visible, enabled one is
				// reported.
				if ((((form1 != null) && form1.Visible) && form1.Enabled))
				{
					return form1;
				}
				return null;
			}
		}

		internal MonoForm ActiveMdiChildInternal
		{
			get
			{
				return (MonoForm)Properties.GetObject(PropActiveMdiChild);
			}
			set
			{
				Properties.SetObject(PropActiveMdiChild, value);
			}
		}

		public MonoForm()
		{
			// Setters such as Icon, Opacity and TopMost write to both windows without null checks,
			// so both are created here.
			this.m_window = new Gtk.Window("");
			// When GTK destroys the window the field is cleared, which lets Show rebuild it.
			this.m_window.Destroyed += new System.EventHandler(this.m_window_Destroyed);
			this.m_window.DeleteEvent += new Gtk.DeleteEventHandler(this.FormDeleteEvent);
			this.m_window.FocusOutEvent += new Gtk.FocusOutEventHandler(this.FormFocusOutEvent);
			this.m_window.KeyPressEvent += new Gtk.KeyPressEventHandler(this.WindowKeyPressEvent);

			this.m_dialog = new Gtk.Dialog();
			// The dialog gets the close-box and key handlers but neither the Destroyed nor the
			// focus-out handler.
			this.m_dialog.DeleteEvent += new Gtk.DeleteEventHandler(this.FormDeleteEvent);
			this.m_dialog.KeyPressEvent += new Gtk.KeyPressEventHandler(this.DialogKeyPressEvent);

			m_windowState = MonoFormWindowState.Normal;
			m_topMost = false;
			// m_icon is still null here, so the setter converts the default icon and assigns it to
			// both windows.
			this.Icon = DefaultIcon;

			// The dialog's stock VBox children are hidden and marked NoShowAll, so ShowAll in
			// ShowDialog shows only the form's own Bin.
			foreach (Gtk.Widget r
				in this.m_dialog.VBox)
			{
				r.HideAll();
				r.NoShowAll = true;
			}

			// Shown is raised whenever GTK realizes the Bin, which happens when it first gets a
			// window to draw in.
			this.Bin.Realized += ( (object sender, System.EventArgs args) => this.OnShown(System.EventArgs.Empty));
		}

		public override string Text
		{
			set
			{
				base.Text = value;
				this.m_window.Title = value;
				this.m_dialog.Title = value;
			}

			get
			{
				return base.Text;
			}
		}

		public new System.Drawing.Point Location
		{
			set
			{
				// Move asks the window manager to place each window at this position.
				base.Location = value;
				m_window.Move(value.X, value.Y);
				m_dialog.Move(value.X, value.Y);
			}

			get
			{
				return base.Location;
			}
		}

		/// <summary>
		/// Each event keeps its handlers in base.Events under its own static key, and the matching
		/// On... method reads the combined delegate back from there.
		/// </summary>
		public event CancelEventHandler Closing
		{
			add
			{
                base.Events.AddHandler(ClosingEvent, value);
			}
			remove
			{
                base.Events.RemoveHandler(ClosingEvent, value);

			}
		}
		public event EventHandler Load
		{
			add
			{
				base.Events.AddHandler(LoadEvent, value);
			}
			remove
			{
				base.Events.RemoveHandler(LoadEvent, value);
			}
		}
		public event EventHandler Shown
		{
			add
			{
				base.Events.AddHandler(ShownEvent, value);
			}
			remove
			{
				base.Events.RemoveHandler(ShownEvent, value);
			}
		}
		public event EventHandler Activated
		{
			add
			{
                base.Events.AddHandler(ActivatedEvent, value);
			}
			remove
			{
				base.Events.RemoveHandler(ActivatedEvent, value);
			}
		}
		public event EventHandler MdiChildActivate
		{
			add
			{
				base.Events.AddHandler(MDIChildActivate, value);
			}
			remove
			{
				base.Events.RemoveHandler(MDIChildActivate, value);
			}
		}
		public event EventHandler Deactivate
		{
			add
			{
				base.Events.AddHandler(DeactivateEvent, value);
			}
			remove
			{
				base.Events.RemoveHandler(DeactivateEvent, value);
			}
		}
		public event EventHandler Closed
		{
			add
			{
				base.Events.AddHandler(ClosedEvent, value);
			}
			remove
			{
				base.Events.RemoveHandler(ClosedEvent, value);
			}
		}
		public event FormClosedEventHandler FormClosed
		{
			add
			{
                base.Events.AddHandler(FormClosedEvent, value);
			}
			remove
			{
                base.Events.RemoveHandler(FormClosedEvent, value);

			}
		}

		public event FormClosingEventHandler FormClosing
		{
			add
			{
                base.Events.AddHandler(FormClosingEvent, value);
			}
			remove
			{
                base.Events.RemoveHandler(FormClosingEvent, value);

			}
		}

		internal bool Active
		{
			set
			{
				// Activated is raised on true and Deactivate on false on every assignment, even
				// when the value does not change.
				m_active = value;
				if (value)
				{
					OnActivated(System.EventArgs.Empty);
				}
				else
				{
					OnDeactivate(System.EventArgs.Empty);
				}
			}
			get
			{
				return this.m_active;
			}
		}


		public bool MinimizeBox {
			get {
				return m_minimizeBox;
			}
			set {
				m_minimizeBox = value;
			}
		}

		public bool MaximizeBox {
			get {
				return m_maximizeBox;
			}
			set {
				m_maximizeBox = value;
			}
		}

		/// <summary>
		/// Moving the form anywhere but its MDI parent's client clears the stored parent, so
		/// IsMdiChild turns false; for example, reparenting to null drops the MDI parent.
		/// </summary>
		internal override void AssignParent(MonoControl value)
		{
			MonoForm mdip = (MonoForm)this.Properties.GetObject(PropFormMdiParent);
			if ((mdip != null) && (mdip.MdiClient != value))
			{
				this.Properties.SetObject(PropFormMdiParent, null);
			}
			base.AssignParent(value);
		}

		protected override MonoControl.MonoControlCollection CreateControlsInstance()
		{
			// The form-specific collection records the MDI client and rejects forms that are MDI
			// children.
			return new MonoForm.MonoControlCollection(this);
		}

		internal void CheckAcceptButton()
		{
			if (this.m_acceptButton != null)
			{
			}
		}

		/// <summary>
		/// ConnectBefore makes the handler run before GTK's default key handling for the window.
		/// </summary>
		[GLib.ConnectBefore]
		private void DialogKeyPressEvent(object o, Gtk.KeyPressEventArgs args)
		{
			this.KeyDownPress (args);
		}

		[GLib.ConnectBefore]
		private void WindowKeyPressEvent(object o, Gtk.KeyPressEventArgs args)
		{
			this.KeyDownPress (args);
		}

		private void KeyDownPress(Gtk.KeyPressEventArgs args)
		{
			// The key becomes its virtual-key code and KeyPress gets the typed character.
			MonoKeys keys = MonoKeysConverter.FromGdk(args.Event);
			MonoKeyEventArgs kArgs = new MonoKeyEventArgs(keys, args.Event.State);
			MonoPreviewKeyDownEventArgs pArgs = new MonoPreviewKeyDownEventArgs(keys);
			// Preview, KeyDown and KeyPress follow in that order for every key press on either
			// window; OnKeyDown below is where Escape and Enter reach the cancel and accept
			// buttons.
			this.OnPreviewKeyDown(pArgs);
			this.OnKeyDown(kArgs);
			// Gdk.Keyval.ToUnicode returns 0 for keys with no character, such as arrows, so
			// KeyPress then gets '\0'.
			this.OnKeyPress(new MonoKeyPressEventArgs((char)Gdk.Keyval.ToUnicode(args.Event.KeyValue)));
		}

		private void FormFocusOutEvent(object o, Gtk.FocusOutEventArgs args)
		{
			// Focus loss on m_window raises Deactivate directly without changing Active; the
			// dialog has no such handler.
			OnDeactivate(System.EventArgs.Empty);
		}


		/// <summary>
		/// Example: with A active, activating B sets A.Active false (Deactivate on A), stores B,
		/// sets B.Active true (Activated on B), then raises MdiChildActivate; passing the current
		/// child does nothing.
		/// </summary>
		protected void ActivateMdiChild(MonoForm form)
		{
			MonoForm form1 = ActiveMdiChildInternal;
			if (form1 != form)
			{
				if (form1 != null)
				{
					form1.Active = false;
				}
				form1 = form;
				ActiveMdiChildInternal = form;
				if (form1 != null)
				{
					form1.Active = true;
				}
				else if (Active)
				{
				}
				OnMdiChildActivate(System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// A top-level form is visible while its window (or its dialog) is shown; a form nested in
		/// a parent control or in the MDI area follows its own flag.
		/// </summary>
		protected override bool GetVisibleCore()
		{
			if (Parent == null && !IsMdiChild)
				return base.GetVisibleCore() && ((m_window != null && m_window.Visible) || (m_dialog != null && m_dialog.Visible));
			return base.GetVisibleCore();
		}

		protected override void SetVisibleCore(bool value)
		{
			// With DialogResult OK and unchanged visibility, only the final base call runs; every
			// other case takes this branch.
			if (this.GetVisibleCore() != value || m_dialogResult != MonoDialogResult.OK)
			{
				if (this.GetVisibleCore() == value && (!value || this.m_calledMakeVisible))
				{
					base.SetVisibleCore(value);
				}
				else
				{
					if (value)
					{
						// Load is raised once, here on first show after control creation or in
						// OnCreateControl, whichever comes first; m_calledOnLoad guards both
						// places.
						this.m_calledMakeVisible = true;
						if (this.m_calledCreateControl)
						{
							if (!this.m_calledOnLoad)
							{
								this.m_calledOnLoad = true;
								this.OnLoad(EventArgs.Empty);
							}
						}
					}
					// VisibleChanged is raised before base.SetVisibleCore applies the new value.
					this.OnVisibleChanged(EventArgs.Empty);
					if (this.WindowState == MonoFormWindowState.Maximized || TopMost)
					{
						if (this.ActiveControl == null)
						{
						}

					}
				}
			}

			base.SetVisibleCore(value);
		}

		public void Close()
		{
			// The parameterless overload reports ApplicationExitCall as the reason.
			this.Close(MonoCloseReason.ApplicationExitCall);
		}

		public void Close(MonoCloseReason closeReason)
		{
			// One args object goes to both Closing and FormClosing, so a cancel set by a Closing
			// handler is seen, and can be undone, by FormClosing handlers.
			MonoFormClosingEventArgs e = new MonoFormClosingEventArgs(closeReason, false);
			OnClosing(e);
			OnFormClosing(e);
			// A cancelled close changes nothing; otherwise the closed events run, the result is
			// left in the dialog's Data, both windows are destroyed and the form is disposed.
			if (!(e.Cancel))
			{
				OnClosed(new System.EventArgs());
                OnFormClosed(new MonoFormClosedEventArgs(closeReason));
#pragma warning disable 0252
                // A modal form that closes itself answers ShowDialog with its own DialogResult.
                if (this.m_dialog != null)
                    this.m_dialog.Data["DialogResult"] = this.DialogResult;
                // Destroying m_window raises Destroyed, whose handler sets m_window to null.
                if (this.m_window != null)
				    this.m_window.Destroy();
                if (this.m_dialog != null)
				    this.m_dialog.Destroy();
#pragma warning restore 0252

                Dispose();
            }
		}

		protected virtual void OnLoad(EventArgs e)
		{
			// Handlers run first; only when there is at least one handler is every direct child
			// control invalidated.
			EventHandler eh = (EventHandler)base.Events[LoadEvent];
			if (eh != null)
			{
				eh(this, e);
				foreach (MonoControl c
					in this.Controls)
				{
					c.Invalidate();
				}
			}
		}

		protected virtual void OnActivated(EventArgs e)
		{
			EventHandler eh = (EventHandler)base.Events[ActivatedEvent];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		protected virtual void OnMdiChildActivate(EventArgs e)
		{
			EventHandler eh = (EventHandler)base.Events[MDIChildActivate];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		protected virtual void OnDeactivate(EventArgs e)
		{
			EventHandler eh = (EventHandler)base.Events[DeactivateEvent];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		protected virtual void OnShown(EventArgs e)
		{
			EventHandler eh = (EventHandler)base.Events[ShownEvent];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
            // GTK window resizing requires a positive width and height, so empty or negative sizes
            // are not passed on.
            if (this.Size.Width > 0 && this.Size.Height > 0)
            {
#pragma warning disable 0252
                if (this.m_window != null)
				    this.m_window.Resize (this.Size.Width, this.Size.Height);
                if (this.m_dialog != null)
				    this.m_dialog.Resize (this.Size.Width, this.Size.Height);
#pragma warning restore 0252
            }
			base.OnSizeChanged(e);
		}

		protected virtual void OnMaximumSizeChanged(EventArgs e)
		{

		}

		protected virtual void OnMinimumSizeChanged(EventArgs e)
		{
		}

		protected virtual void OnClosing(CancelEventArgs e)
		{
			CancelEventHandler eh = (CancelEventHandler)base.Events[ClosingEvent];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		protected virtual void OnClosed(EventArgs e)
		{
			EventHandler eh = (EventHandler)base.Events[ClosedEvent];
			if (eh != null)
			{
				eh(this, e);
		    }
		}

        /// <summary>
        /// m_calledCreateControl lets SetVisibleCore raise Load only after creation, and
        /// m_calledMakeVisible records the first show.
        /// </summary>
        private bool m_calledOnLoad;
		private bool m_calledCreateControl;
		private bool m_calledMakeVisible;
		
		protected override void OnCreateControl()
		{
			this.m_calledCreateControl = true;
			base.OnCreateControl();
			if (!this.m_calledOnLoad)
			{
				this.m_calledOnLoad = true;
				this.OnLoad(EventArgs.Empty);
			}
		}
		
		protected override void OnKeyDown(MonoKeyEventArgs e)
		{
			// Escape clicks the cancel button and Enter clicks the accept button, when set, before
			// the base KeyDown handling.
			switch (e.KeyCode)
			{
				case MonoKeys.Escape:
					if (CancelButton != null)
						CancelButton.PerformClick();
					break;
				case MonoKeys.Enter:				
					if (AcceptButton != null)
						AcceptButton.PerformClick();
					break;
			}
			base.OnKeyDown(e);
		}

		[GLib.ConnectBefore]
		private void FormDeleteEvent(object sender, Gtk.DeleteEventArgs args)
		{
			// Closing and FormClosing get separate args here, so a cancel in one is not seen by
			// the other's handlers, unlike in Close.
			CancelEventArgs wargs = new CancelEventArgs();
			MonoFormClosingEventArgs fargs = new MonoFormClosingEventArgs(MonoCloseReason.ApplicationExitCall, false);
			this.OnClosing(wargs);
			this.OnFormClosing(fargs);
			args.RetVal = (wargs.Cancel || fargs.Cancel);
			if (!(wargs.Cancel || fargs.Cancel))
			{
				this.OnClosed(new System.EventArgs());
				// When a modal dialog is closed this way, Run returns a delete response rather
				// than Close, so ShowDialog does not raise the closed events a second time.
				this.OnFormClosed(new MonoFormClosedEventArgs(MonoCloseReason.ApplicationExitCall));
			}
		}

		internal void FireClosedEvents(MonoCloseReason reason)
		{
			// Same ending as Close, but without storing the DialogResult in the dialog's Data
			// first.
			this.OnClosed(new System.EventArgs());
			this.OnFormClosed(new MonoFormClosedEventArgs(reason));

			m_window.Destroy();
			m_dialog.Destroy();

			Dispose();
		}

		internal bool FireClosingEvents(MonoCloseReason reason, bool cancel)
		{
			CancelEventArgs fargs = new CancelEventArgs (cancel);
			this.OnClosing (fargs);
			// FormClosing starts from Closing's result; for example, a Closing handler sets
			// Cancel, a FormClosing handler resets it, the method returns false and the close goes
			// ahead.
			MonoFormClosingEventArgs wargs = new MonoFormClosingEventArgs(reason, fargs.Cancel);
			this.OnFormClosing(wargs);
			return wargs.Cancel;
		}

		protected virtual void OnFormClosed(MonoFormClosedEventArgs e)
		{
			FormClosedEventHandler eh = (FormClosedEventHandler)base.Events[FormClosedEvent];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		protected virtual void OnFormClosing(MonoFormClosingEventArgs e)
		{
			FormClosingEventHandler eh = (FormClosingEventHandler)base.Events[FormClosingEvent];
			if (eh != null)
			{
				eh(this, e);
		    }
		}

		public void Show()
		{
			// Only top-level forms are shown here; MDI children and forms that have a control
			// parent return unchanged.
			if (!IsMdiChild)
			{
				if (Parent != null)
				{
					return;
				}

				if (m_window == null)
				{
					// Only a window rebuilt here is added to Application.OpenForms, and it is
					// removed again when Closed fires.
					m_window = new Gtk.Window("");
					m_window.Add(Bin);
					m_window.Resize(Size.Width, Size.Height);
					m_window.Destroyed += (m_window_Destroyed);
					Application.OpenForms.Add(this);
					Closed += delegate {
						Application.OpenForms.Remove (this);
					};
				}
				else
				{
					Gtk.Container oldParent;
					// A GTK widget has only one parent, so the Bin is taken out of any other
					// container, such as the dialog, before the window adopts it.
					oldParent = Bin.Parent as Gtk.Container;
					if (oldParent != null && oldParent != m_window)
					{
						oldParent.Remove(Bin);
					}

					if (m_window.Child == null)
						m_window.Add(Bin);
				}
                
				// Example: a 1920x1080 screen and an 800x600 form give (560, 240); the move is
				// made before and after ShowAll, and it is skipped for an empty size or a
				// maximized window.
				bool pos = (StartPosition == MonoFormStartPosition.CenterParent || StartPosition == MonoFormStartPosition.CenterScreen) && Size != Size.Empty && WindowState != MonoFormWindowState.Maximized;
				if (pos) this.m_window.Move(Gdk.Screen.Default.Width / 2 - Width / 2, Gdk.Screen.Default.Height / 2 - Height / 2);
				this.m_window.Visible = true;
				m_window.ShowAll();
				if (pos) this.m_window.Move(Gdk.Screen.Default.Width / 2 - Width / 2, Gdk.Screen.Default.Height / 2 - Height / 2);
			}
		}	

		private void m_window_Destroyed(object sender, EventArgs e)
		{
			m_window = null;
		}

		public MonoDialogResult ShowDialog(MonoForm owner)
		{
			return this.ShowDialog();
		}
		public MonoDialogResult ShowDialog()
		{
			// Each run starts with no result and no stored entry, so a previous run's result
			// cannot be returned.
			m_dialogResult = MonoDialogResult.None;
			this.m_dialog.Data.Remove("DialogResult");

			if (this.Parent != null)
			{
				Gtk.Container oldParent;
				// The Bin is taken out of the parent's container before the dialog adopts it.
				oldParent = this.Parent.Bin;
				if (oldParent != null)
					oldParent.Remove(this.Bin);
			}

			if (this.m_dialog == null)
			{
				this.m_dialog = new Gtk.Dialog();
				this.m_dialog.Add(this.Bin);
			}

			// The stock VBox children were hidden in the constructor, so the form's Bin fills the
			// dialog.
			this.m_dialog.VBox.Add(this.Bin);
			if (StartPosition == MonoFormStartPosition.CenterScreen ||
				StartPosition == MonoFormStartPosition.CenterParent)
			{
				// Same screen-centering arithmetic as Show, done once before ShowAll.
				this.m_dialog.Move(Gdk.Screen.Default.Width / 2 - Width / 2, Gdk.Screen.Default.Height / 2 - Height / 2);
			}
			this.m_dialog.ShowAll();

			// Buttons are hooked after ShowAll, on every call, so each found button gets
			// DialogButtonClick added to its Click.
			this.BindButtons();

			var response = this.m_dialog.Run ();
			// A button's answer (Respond Close) closes the form as its close box does: the closing
			// events may keep the dialog open, then the closed events follow.
			while (response == (int)ResponseType.Close && this.FireClosingEvents(MonoCloseReason.None, false))
				response = this.m_dialog.Run ();
			// Closed events follow only a Close response; a close-box close already raised them in
			// FormDeleteEvent.
			if (response == (int)ResponseType.Close)
			{
				this.OnClosed(EventArgs.Empty);
				this.OnFormClosed(new MonoFormClosedEventArgs(MonoCloseReason.None));
			}

			// The form's widgets are taken out first, so the values the caller reads afterwards
			// are not destroyed with the dialog.
			this.m_dialog.VBox.Remove(this.Bin);
			this.m_dialog.Hide();

			// The result is read from the dialog's Data table, which DialogButtonClick and Close fill (and
			// ShowDialog empties first), so a dialog closed by its close box returns None.
			// The dialog is hidden, not destroyed, so the form can be shown again.
			if (this.m_dialog.Data["DialogResult"] != null)
				return (MonoDialogResult)this.m_dialog.Data["DialogResult"];
			return MonoDialogResult.None;
		}

		/// <summary>
		/// Depth-first walk: each MonoButton is hooked, and other controls are searched further; a
		/// button's own children are not searched.
		/// </summary>
		private void BindButtons()
		{
			foreach (MonoControl c in this.Controls)
			{
				if (c is MonoButton)
				{
					this.Connect2Button((MonoButton) c);
				}
				else
				{
					foreach (MonoControl cc in c.Controls)
					{
						this.BindButtonsR(cc);
					}
				}
			}
		}

		private void BindButtonsR(MonoControl control)
		{
			if (control is MonoButton)
			{
				this.Connect2Button((MonoButton) control);
			}
			else
			{
				foreach (MonoControl cc in control.Controls)
				{
					this.BindButtonsR(cc);
				}
			}
		}

		private void Connect2Button(MonoButton button)
		{
			button.Click += new EventHandler(this.DialogButtonClick);
		}

		private void DialogButtonClick(object sender, EventArgs e)
		{
			// A button's own result becomes the form's; a button without one leaves the result its
			// Click handler gave the form. The indexer overwrites an existing key, Add adds a missing one.
			if (((MonoButton)sender).DialogResult != MonoDialogResult.None)
				this.DialogResult = ((MonoButton)sender).DialogResult;
			if (this.m_dialog.Data["DialogResult"] != null)
				this.m_dialog.Data["DialogResult"] = this.DialogResult;
			else
				this.m_dialog.Data.Add("DialogResult", this.DialogResult);

			// Any button with a DialogResult other than None ends the dialog, even if it is
			// neither the accept nor the cancel button; the accept button ends it only once its
			// handler has set the form's DialogResult. The result is stored before Respond so
			// that it is already set when Run returns.
			if ((this.AcceptButton == sender && this.DialogResult != MonoDialogResult.None) || this.CancelButton == sender  ||
			    ((MonoButton)sender).DialogResult != MonoDialogResult.None)
				this.m_dialog.Respond(ResponseType.Close);
		}

		/// <summary>
		/// FormClosing handlers get MonoFormClosingEventArgs, whose Cancel both events and the
		/// close paths read.
		/// </summary>
		public delegate void FormClosedEventHandler(object sender, MonoFormClosedEventArgs e);
		public delegate void FormClosingEventHandler(object sender, MonoFormClosingEventArgs e);



		/// <summary>
		/// Custom control collection declaration
		/// </summary>
		public class MonoControlCollection : MonoControl.MonoControlCollection
		{
			/// <summary>
			/// The form whose m_ctlClient this collection sets and clears.
			/// </summary>
			private readonly MonoForm m_owner = null;

			/// <summary>
			/// Initializes a new instance of the ControlCollection class.
			/// </summary>
			/// <param name="owner"> The Control that owns this collection.</param>
			public MonoControlCollection(MonoForm owner) : base(owner)
			{
				m_owner = owner;
			}

            public override void Add(MonoControl value)
			{
				// Only the first MonoMdiClient becomes the form's client; a later one is added as
				// an ordinary control.
				if (value is MonoMdiClient && m_owner.m_ctlClient == null)
				{
					if (m_owner.IsMdiChild)
					{
						throw new System.ArgumentException();
					}
					m_owner.m_ctlClient = (MonoMdiClient)value;
				}

				// MDI children go in through the MDI client, so a form that already has an MDI
				// parent cannot be added here directly.
				if (value is MonoForm &&
					((MonoForm)value).MdiParentInternal != null)
				{
					throw new System.ArgumentException();
				}

				base.Add (value);

				if (m_owner.m_ctlClient != null)
				{
					
				}
			}

			public override void Remove(MonoControl value)
			{
				// Removing the MDI client clears m_ctlClient, which makes IsMdiContainer false.
				if (value == m_owner.m_ctlClient)
				{
					m_owner.m_ctlClient = null;
				}
				base.Remove (value);
			}
		}
	}
	/// <summary>
	/// Callers outside the assembly can only read the list; Add, Contains and Remove are internal,
	/// and every access holds the same lock.
	/// </summary>
	public class MonoFormCollection : ReadOnlyCollectionBase
	{
		/// <summary>
		/// Static, so every collection instance shares one lock.
		/// </summary>
		internal static object CollectionSyncRoot = new object();

		public virtual MonoForm this[int index]
		{
			get
			{
				object syncRoot = CollectionSyncRoot;
				System.Threading.Monitor.Enter(syncRoot);
				try
				{
					// An index out of range throws from the inner list; the finally block still
					// releases the lock.
					return (MonoForm)this.InnerList[index];
				}
				finally
				{
					System.Threading.Monitor.Exit(syncRoot);
				}
			}
		}

		public virtual MonoForm this[string name]
		{
			get
			{
				if (name != null)
				{
					object syncRoot = CollectionSyncRoot;
					System.Threading.Monitor.Enter(syncRoot);
					try
					{
						foreach (MonoForm form in this.InnerList)
						{
							// Case-insensitive ordinal match on Name returns the first match; a
							// null name or no match gives null.
							if (string.Equals(form.Name, name, System.StringComparison.OrdinalIgnoreCase))
							{
								return form;
							}
						}
					}
					finally
					{
						System.Threading.Monitor.Exit(syncRoot);
					}
				}
				return null;
			}
		}


		public MonoFormCollection()
		{
		}

		internal void Add(MonoForm form)
		{
			object syncRoot = MonoFormCollection.CollectionSyncRoot;
			System.Threading.Monitor.Enter(syncRoot);
			try
			{
				this.InnerList.Add(form);
			}
			finally
			{
				System.Threading.Monitor.Exit(syncRoot);
			}
		}

		internal bool Contains(MonoForm form)
		{
			object syncRoot = MonoFormCollection.CollectionSyncRoot;
			System.Threading.Monitor.Enter(syncRoot);
			try
			{
				return this.InnerList.Contains(form);
			}
			finally
			{
				System.Threading.Monitor.Exit(syncRoot);
			}
		}

		internal void Remove(MonoForm form)
		{
			object syncRoot = MonoFormCollection.CollectionSyncRoot;
			System.Threading.Monitor.Enter(syncRoot);
			try
			{
				this.InnerList.Remove(form);
			}
			finally
			{
				System.Threading.Monitor.Exit(syncRoot);
			}
		}
	}
}
