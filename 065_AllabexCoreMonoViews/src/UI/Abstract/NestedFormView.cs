/*
 * A view form that runs either as a normal top-level form or, given a MonoHostContainer context,
 * nested, with a host frame owning its border, location and size limits. It keeps its own copies
 * of those layout values. While nested, setters store them and push changes to the host frame
 * instead of the base form, and OnLoad applies them to the base only when not nested.
 * ApplyFrameInfo copies a frame's state back with syncing suppressed. The profile methods go
 * through the host frame when one exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.ViewRenderMode;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.MonoViews.UI.Abstract
{
	/// <summary>
	/// Both properties cast through OutcomeInfo, so a stored object of another type throws
	/// InvalidCastException on get. ModelData reads and writes the outcome held inside that info.
	/// </summary>
	public class NestedFormView<TOutcomeInfo, TOutcome> : NestedFormView
		where TOutcomeInfo : BaseViewableOutcomeInfo
		where TOutcome : IOutcome
	{
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TOutcomeInfo ModelState
		{
			get
			{
				return (TOutcomeInfo)OutcomeInfo;
			}
			set
			{
				OutcomeInfo = (IOutcomeInfo)value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TOutcome ModelData
		{
			get
			{
				return (TOutcome)OutcomeInfo.Outcome;
			}
			set
			{
				OutcomeInfo.Outcome = value;
			}
		}
	}

	[ViewRenderMode(Allabex.Core.Views.Abstract.ViewRenderMode.ViewRenderMode.Nested)]
	public class NestedFormView : FormView, IBaseNestedView
	{
		/// <summary>
		/// Marker type that lets OnSizeChanged tell a size set through the Size property apart from
		/// one produced by layout.
		/// </summary>
		class PropertyChangedEventArgs : EventArgs
		{
		}

		private MonoFormBorderStyle m_formBorderStyle = MonoFormBorderStyle.Sizable;

		/// <summary>
		/// Filled on the first non-null lookup from a FrameContext.
		/// </summary>
		private IMonoFrame m_frame;
		private Point m_location;
		private Size m_autoScrollMinSize;
		private Size m_minimumSize;
		private Size m_maximumSize;
		private Size m_size;

		/// <summary>
		/// Seeds the stored copies from the base form, so reading a property before any set returns
		/// the base default.
		/// </summary>
		public NestedFormView()
		{
			m_formBorderStyle = base.FormBorderStyle;
			m_location = base.Location;
			m_size = base.Size;
			m_minimumSize = base.MinimumSize;
			m_maximumSize = base.MaximumSize;
			m_autoScrollMinSize = base.AutoScrollMinSize;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override MonoCreateParams CreateParams
		{
			get
			{
				return base.CreateParams;
			}
		}

		public new Icon Icon
		{
			get
			{
				return base.Icon;
			}
			set
			{
				base.Icon = value;
				SyncHostFrame(new FormFrameInfo { Icon = value == null ? null : (Icon)value.Clone() });
			}
		}

		[Category("Appearance")]
		[Description("Indicates the appearance and behaviour of the border and title bar of the form.")]
		[DefaultValue(MonoFormBorderStyle.Sizable)]
		public virtual MonoFormBorderStyle FormBorderStyle
		{
			get
			{
				return m_formBorderStyle;
			}
			set
			{
				m_formBorderStyle = value;
				if (IsFormNested)
				{
					// Maps by position: the value's integer picks the member at that index in
					// Enum.GetValues of FormFrameBorderStyle, so 2 selects the third entry. While
					// nested, the base form's border stays unchanged.
					SyncHostFrame(new FormFrameInfo { BorderStyle = (FormFrameBorderStyle)Enum.GetValues(typeof(FormFrameBorderStyle)).GetValue((int)value) });
				}
				else
					base.FormBorderStyle = value;
			}
		}

		[Category("Layout")]
		[Description("The coordinates of the upper-left corner of the control relative to the upper-left corner of its container.")]
		[TypeConverter(typeof(Allabex.Core.Utils.TypeConverters.PointTypeConverter))]
		[DefaultValue(typeof(Point), "0, 0")]
		public virtual Point Location
		{
			get
			{
				return m_location;
			}
			// While nested the value is only stored; ResolveLocation hands it to the host frame on
			// the next parent change.
			set
			{
				m_location = value;
				if (IsFormNested)
				{
				}
				else
					base.Location = value;
			}
		}

		[Category("Layout")]
		[Description("Gets or sets the minimum size of the auto-scroll.")]
		[TypeConverter(typeof(Allabex.Core.Utils.TypeConverters.SizeTypeConverter))]
		public virtual Size AutoScrollMinSize
		{
			get
			{
				return m_autoScrollMinSize;
			}
			set
			{
				m_autoScrollMinSize = value;
				if (IsFormNested)
				{
					SyncHostFrame(new FormFrameInfo { AutoScrollMinSize = value });
				}
				else
					base.AutoScrollMinSize = value;
			}
		}

		[Category("Layout")]
		[Description("The minimum size the form can be resized to.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(Allabex.Core.Utils.TypeConverters.SizeTypeConverter))]
		[DefaultValue(typeof(Size), "0, 0")]
		public virtual Size MinimumSize
		{
			get
			{
				return m_minimumSize;
			}
			set
			{
				m_minimumSize = value;
				if (IsFormNested)
				{
					// While nested, this raises OnMinimumSizeChanged instead of changing the base
					// form's limit.
					OnMinimumSizeChanged(EventArgs.Empty);
				}
				else
					base.MinimumSize = value;
			}
		}

		[Category("Layout")]
		[Description("The maximum size the form can be resized to.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(Allabex.Core.Utils.TypeConverters.SizeTypeConverter))]
		[DefaultValue(typeof(Size), "0, 0")]
		public virtual Size MaximumSize
		{
			get
			{
				return m_maximumSize;
			}
			set
			{
				m_maximumSize = value;
				if (IsFormNested)
				{
					OnMaximumSizeChanged(EventArgs.Empty);
				}
				else
					base.MaximumSize = value;
			}
		}

		[Category("Layout")]
		[Description("The size of the control in pixels.")]
		[TypeConverter(typeof(Allabex.Core.Utils.TypeConverters.SizeTypeConverter))]
		[DefaultValue(typeof(Size), "300, 300")]
		public virtual Size Size
		{
			get
			{
				return m_size;
			}
			// While nested, the PropertyChangedEventArgs marker makes OnSizeChanged keep the
			// stored size and forward it to the host frame, instead of overwriting it from the
			// frame.
			set
			{
				m_size = value;
				if (IsFormNested)
				{
					OnSizeChanged(new PropertyChangedEventArgs());
				}
				else
					base.Size = value;
			}
		}

		/// <summary>
		/// Resets through the property, so a nested view also syncs the empty size to the host
		/// frame.
		/// </summary>
		private void ResetAutoScrollMinSize()
		{
			AutoScrollMinSize = Size.Empty;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IHostContainer HostContainer
		{
			get
			{
				var ctx = ViewContext as HostContainerContext;
				return ctx == null ? null : ctx.HostContainer;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override IMonoFrame HostFrame
		{
			get
			{
				if (m_frame != null)
					return m_frame;
				var ctx = ViewContext as FrameContext;
				return m_frame = ctx == null ? null : (IMonoFrame)ctx.Frame;
			}
		}

		/// <summary>
		/// A parent that is an MDI client counts as top-level, so MDI children keep using the base
		/// form properties.
		/// </summary>
		protected bool IsFormNested
		{
			get
			{
				return Parent != null && !(Parent is Allabex.Core.MonoControls.Mdi.MonoMdiClient);
			}
		}

		protected override MonoFormBorderStyle ResolveFormBorderStyle()
		{
			return m_formBorderStyle;
		}

		protected override Point ResolveLocation()
		{
			return m_location;
		}

		protected override Size ResolveAutoScrollMinSize()
		{
			return m_autoScrollMinSize;
		}

		protected override Size ResolveMinimumSize()
		{
			return m_minimumSize;
		}

		protected override Size ResolveMaximumSize()
		{
			return m_maximumSize;
		}

		/// <summary>
		/// A layout-driven change (any args but the marker) takes its size from the host frame's
		/// FrameInfo. It falls back to the base size when there is no frame or info, and an info
		/// with no size gives 0, 0. For example, a host info size of 800x600 makes m_size 800x600
		/// even if the base form differs.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			bool laidOut = !(e is PropertyChangedEventArgs);
			if (laidOut)
			{
				var frame = HostFrame;
				m_size = frame == null ? base.Size : frame.FrameInfo == null ? base.Size : frame.FrameInfo.Size.GetValueOrDefault();
			}
			// A size the layout gave (the host's allocation) is not sent back to the host, which
			// would resize the host to it and shrink it on every layout pass.
			bool suppress = SuppressSyncHostFrame;
			SuppressSyncHostFrame = suppress || laidOut;
			try
			{
				base.OnSizeChanged(e);
			}
			finally
			{
				// Restores the caller's setting even if the base handler throws, so an outer
				// suppression such as ApplyFrameInfo's stays in force.
				SuppressSyncHostFrame = suppress;
			}
		}

		protected override Size ResolveSize()
		{
			return m_size;
		}

		/// <summary>
		/// For top-level views, stored layout values reach the base form only here; nested views
		/// leave the base untouched.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (!IsFormNested)
			{
				base.FormBorderStyle = m_formBorderStyle;
				base.Location = m_location;
				base.Size = m_size;
				base.MinimumSize = m_minimumSize;
				base.MaximumSize = m_maximumSize;
				base.AutoScrollMinSize = m_autoScrollMinSize;
			}
			base.OnLoad(e);
		}

		/// <summary>
		/// FormUtils.MakeFormNested runs before the IsFormNested check, so that check sees the
		/// state after nesting.
		/// </summary>
		protected sealed override void InitViewInternal()
		{
			var monoHostContainer = HostContainer as Allabex.Core.MonoViews.Abstract.MonoHostContainer.MonoHostContainer;
			if (monoHostContainer != null)
			{
				FormUtils.MakeFormNested(this, monoHostContainer);
			}

			if (IsFormNested)
			{
				Enter += OnFormViewActivated;
				Leave += OnFormViewDeactivate;
				var parentFrame = FindParentFrame();
				if (parentFrame != null)
				{
					// Subscribes to the enclosing frame's close, so closed events fire when that
					// frame closes.
					parentFrame.FrameClosed += OnHostFrameClosed;
				}
			}

			base.InitViewInternal();
		}

		/// <summary>
		/// Unsubscribes first, so a frame that raises FrameClosed again does not fire the closed
		/// events twice.
		/// </summary>
		private void OnHostFrameClosed(object sender, EventArgs e)
		{
			var frame = sender as MonoFrame;
			if (frame != null)
			{
				frame.FrameClosed -= OnHostFrameClosed;
				FireClosedEvents();
			}
		}

		/// <summary>
		/// A nested view is shown inside its parent and focused only for the Activate show mode;
		/// top-level views use the base behaviour.
		/// </summary>
		public override void ShowView(IViewState viewState)
		{
			if (IsFormNested)
			{
				Show();
				if (ViewContext.ViewShowMode == ViewShowMode.Activate)
				{
					Focus();
				}
			}
			else
				base.ShowView(viewState);
		}

		public override void RefreshView(IViewState viewState)
		{
		}

		/// <summary>
		/// Only the Control, Tab and Form frame types yield a host form, through the context's
		/// MonoFrameHostContainer and its FormFrame. Other frame types or contexts return null. The
		/// casts throw if the container or frame is of another type.
		/// </summary>
		protected Allabex.Core.MonoViews.Abstract.HostForm.HostForm FindHostForm()
		{
			var ctx = ViewContext as FrameContext;
			if (ctx != null)
			{
				switch (ctx.FrameType)
				{
					case FrameType.Control:
					case FrameType.Tab:
					case FrameType.Form:
						var monoHostContainer = (MonoFrameHostContainer)ctx.HostContainer;
						var monoFrame = (FormFrame)monoHostContainer.Frame;
						return monoFrame.HostForm;
				}
			}
			return null;
		}

		private MonoFrame FindParentFrame()
		{
			var monoHostContainer = ControlUtils.FindParent(this, c => c is MonoFrameHostContainer) as MonoFrameHostContainer;
			return monoHostContainer == null ? null : monoHostContainer.Frame as MonoFrame;
		}

		/// <summary>
		/// Copies a frame's state onto the view with syncing off, so the setters below do not send
		/// the same values back to the frame. A missing Size becomes 0, 0, missing box and taskbar
		/// flags become true, and enum values map by their position in Enum.GetValues.
		/// </summary>
		public void ApplyFrameInfo(FrameInfo frameInfo)
		{
			if (frameInfo == null)
				return;

			SuppressSyncHostFrame = true;
			try
			{
				Text = frameInfo.Text;
				Icon = frameInfo.Icon;
				Size = frameInfo.Size.GetValueOrDefault();

				var formFrameInfo = frameInfo as FormFrameInfo;
				if (formFrameInfo != null)
				{
					Location = formFrameInfo.Location.GetValueOrDefault();
					MinimumSize = formFrameInfo.MinimumSize.GetValueOrDefault();
					MaximumSize = formFrameInfo.MaximumSize.GetValueOrDefault();
					AutoScrollMinSize = formFrameInfo.AutoScrollMinSize.GetValueOrDefault();
					WindowState = (MonoFormWindowState)Enum.GetValues(typeof(MonoFormWindowState)).GetValue((int)formFrameInfo.WindowState.GetValueOrDefault());
					FormBorderStyle = (MonoFormBorderStyle)Enum.GetValues(typeof(MonoFormBorderStyle)).GetValue((int)formFrameInfo.BorderStyle.GetValueOrDefault());
					MinimizeBox = formFrameInfo.MinimizeBox ?? true;
					MaximizeBox = formFrameInfo.MaximizeBox ?? true;
					ShowInTaskbar = formFrameInfo.ShowInTaskbar ?? true;
				}
			}
			finally
			{
				SuppressSyncHostFrame = false;
			}
		}

		/// <summary>
		/// Uses the frame's own key, or a default key built from the frame type when the frame has
		/// no info; without a host frame the base profile logic runs.
		/// </summary>
		public override void LoadFrameProfile()
		{
			var frame = HostFrame;
			if (frame != null)
			{
				string profilekey = frame.FrameInfo == null ? CreateProfileKey(MakeDefaultFrameKey(frame.FrameType)) : frame.FrameInfo.Key;
				LoadFrameProfile(profilekey);
			}
			else
			{
				base.LoadFrameProfile();
			}
		}

		/// <summary>
		/// With a host frame the key is not used; the frame's current FrameInfo is applied
		/// directly.
		/// </summary>
		public override void LoadFrameProfile(string profileKey)
		{
			if (HostFrame != null)
			{
				ApplyFrameInfo(HostFrame.FrameInfo);
			}
			else
			{
				base.LoadFrameProfile(profileKey);
			}
		}

		protected override void SaveFrameProfile()
		{
			var frame = HostFrame;
			if (frame != null)
			{
				string profilekey = frame.FrameInfo == null ? CreateProfileKey(MakeDefaultFrameKey(frame.FrameType)) : frame.FrameInfo.Key;
				SaveFrameProfile(profilekey);
			}
			else
			{
				base.SaveFrameProfile();
			}
		}

		/// <summary>
		/// Nested views save nothing themselves.
		/// </summary>
		protected override void SaveProfile()
		{
			if (IsFormNested)
			{
			}
			else
			{
				base.SaveProfile();
			}
		}

		/// <summary>
		/// This method and SuppressSaveHostProfile act on the host form found through the frame
		/// context, and do nothing when there is none.
		/// </summary>
		protected void SaveHostProfile()
		{
			var hostForm = FindHostForm();
			if (hostForm != null)
			{
				hostForm.SaveProfile();
			}
		}

		protected void SuppressSaveHostProfile()
		{
			var hostForm = FindHostForm();
			if (hostForm != null)
			{
				hostForm.SuppressSaveProfile = true;
			}
		}

		/// <summary>
		/// The finally makes closed events fire even if saving throws; views in a Tab frame skip
		/// FireClosedEvents here.
		/// </summary>
		protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
		{
			try
			{
				SaveProfile();
			}
			finally
			{
				var ctx = ViewContext as FrameContext;
				if (!(ctx != null && ctx.FrameType == FrameType.Tab))
				{
					FireClosedEvents();
				}
			}
		}
	}
}
