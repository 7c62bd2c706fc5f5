/*
 * Defines a panel that belongs to an IAutoScrollControl owner and mostly refuses outside changes
 * to its layout. Public setters either forward the value to the owner or its Control, or throw
 * InvalidOperationException; several of them throw only when the owner has multiple scroll
 * regions. To change the panel's own base properties, the owner code calls the internal
 * InternalSet methods, which write straight to the base class. The allowSetAutoScroll flag briefly
 * opens the AutoScroll setter while InternalSetAutoScrollMinSize runs, and getters such as Dock,
 * BorderStyle, TabIndex and ImeMode return fixed values.
 */
using System;
using System.Drawing;
using System.Linq;
using Allabex.Core.MonoControls.Layout;

namespace Allabex.Core.MonoControls.Misc.CommonControls
{
	public abstract class AutoScrollContainerPanel : MonoIGPanel
	{
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			// While InitializingDesigner is set, the value goes to the panel itself. Otherwise it
			// goes to the owner's control, and it throws when the owner has several scroll
			// regions, since one drop setting could not serve them all.
			set
			{
				if (this.InitializingDesigner)
				{
					base.AllowDrop = value;
					return;
				}
				if (this.Owner.HasMultipleScrollRegions)
				{
					throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyAllowDrop");
				}
				this.Owner.Control.AllowDrop = value;
			}
		}

		public bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			// With a single scroll region, the setting belongs to the owner as a whole. With
			// several, it is accepted only while allowSetAutoScroll is raised, which
			// InternalSetAutoScrollMinSize does.
			set
			{
				if (!this.Owner.HasMultipleScrollRegions)
				{
					this.Owner.AutoScroll = value;
					return;
				}
				if (!this.allowSetAutoScroll)
				{
					throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyAutoScroll");
				}
				base.AutoScroll = value;
			}
		}

		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			// Like RightToLeft and AllowDrop, the value is forwarded to the owner's control when
			// there is one scroll region and refused when there are several.
			set
			{
				if (this.Owner.HasMultipleScrollRegions)
				{
					throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyAutoSize");
				}
				this.Owner.Control.AutoSize = value;
			}
		}

		public override MonoAutoSizeMode AutoSizeMode
		{
			get
			{
				return base.AutoSizeMode;
			}
			set
			{
				if (this.Owner.HasMultipleScrollRegions)
				{
					throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyAutoSizeMode");
				}
				this.Owner.AutoSizeMode = value;
			}
		}

		/// <summary>
		/// The color is read from the owner's control and can never be set through this property;
		/// only InternalSetBackColor changes the panel's own base color.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return this.Owner.Control.BackColor;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyBackColor");
			}
		}

		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		public override MonoImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
			}
		}

		public object ContextMenu
		{
			get
			{
				return this.contextMenu;
			}
			set
			{
				this.contextMenu = value;
			}
		}

		public override MonoCursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		/// <summary>
		/// The getter always reports Size.Empty. The setter accepts only an empty size, as a no-op,
		/// so resetting to empty works and any real limit throws.
		/// </summary>
		public override Size MaximumSize
		{
			get
			{
				return Size.Empty;
			}
			set
			{
				if (value.IsEmpty)
				{
					return;
				}
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyMaximumSize");
			}
		}

		public override Size MinimumSize
		{
			get
			{
				return Size.Empty;
			}
			set
			{
				if (value.IsEmpty)
				{
					return;
				}
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyMinimumSize");
			}
		}

		public override MonoRightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				if (this.Owner.HasMultipleScrollRegions)
				{
					throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyRightToLeft");
				}
				this.Owner.Control.RightToLeft = value;
			}
		}

		public MonoAnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyAnchor");
			}
		}

		public Size AutoScrollMargin
		{
			get
			{
				return base.AutoScrollMargin;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyAutoScrollMargin");
			}
		}

		public Size AutoScrollMinSize
		{
			get
			{
				return base.AutoScrollMinSize;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyAutoScrollMinSize");
			}
		}

		public MonoBorderStyle BorderStyle
		{
			get
			{
				return MonoBorderStyle.None;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyBorderStyle");
			}
		}

		public Rectangle Bounds
		{
			get
			{
				return base.Bounds;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyBounds");
			}
		}

		public MonoDockStyle Dock
		{
			get
			{
				return MonoDockStyle.None;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyDock");
			}
		}

		public bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		public MonoImeMode ImeMode
		{
			get
			{
				return MonoImeMode.Inherit;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyImeMode");
			}
		}

		public Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyLocation");
			}
		}

		public MonoPadding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyMargin");
			}
		}

		/// <summary>
		/// Joins the owner's name and the panel's PanelName with a dot; for example, owner Grid and
		/// PanelName Body give "Grid.Body". The name cannot be set.
		/// </summary>
		public string Name
		{
			get
			{
				return this.owner.Name + "." + this.PanelName;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyName");
			}
		}

		public Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifySize");
			}
		}

		public int TabIndex
		{
			get
			{
				return 0;
			}
			set
			{
				throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyTabIndex");
			}
		}

		public bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		/// <summary>
		/// Only stores a flag for other code to read; nothing in this class acts on it.
		/// </summary>
		internal bool DirtyOnNextScrollMessage
		{
			get
			{
				return this.dirtyOnNextScrollMessage;
			}
			set
			{
				this.dirtyOnNextScrollMessage = value;
			}
		}

		internal abstract string ExceptionClassName { get; }

		/// <summary>
		/// Created on first read with a null argument and then reused, so repeated reads return the
		/// same instance.
		/// </summary>
		public HScrollProperties HorizontalScroll
		{
			get
			{
				if (this.horizontalScroll == null)
				{
					this.horizontalScroll = new HScrollProperties(null);
				}
				return this.horizontalScroll;
			}
		}

		internal bool HScrollInternal
		{
			get
			{
				return this.hScroll;
			}
			set
			{
				this.hScroll = value;
			}
		}

		internal bool InitializingDesigner
		{
			get
			{
				return this.initializingDesigner;
			}
			set
			{
				this.initializingDesigner = value;
			}
		}

		internal bool InternalDesignMode
		{
			get
			{
				return this.mDesignMode;
			}
			set
			{
				this.mDesignMode = value;
			}
		}

		internal virtual bool IsFullTrust
		{
			get
			{
				return false;
			}
		}

		internal virtual bool IsHorizontalScrollbarVisible
		{
			get
			{
				return true;
			}
		}

		internal virtual bool IsVerticalScrollbarVisible
		{
			get
			{
				return true;
			}
		}

		internal abstract string PanelName { get; }

		internal IAutoScrollControl Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Intercepts only after the handle exists and while AutoScroll reports true.
		/// </summary>
		internal virtual bool ShouldInterceptAdjustFormScrollbars
		{
			get
			{
				return base.IsHandleCreated && this.AutoScroll;
			}
		}

		internal virtual bool ShouldUpdateScrollInfo
		{
			get
			{
				return true;
			}
		}

		public VScrollProperties VerticalScroll
		{
			get
			{
				if (this.verticalScroll == null)
				{
					this.verticalScroll = new VScrollProperties(null);
				}
				return this.verticalScroll;
			}
		}

		internal bool VScrollInternal
		{
			get
			{
				return this.vScroll;
			}
			set
			{
				this.vScroll = value;
			}
		}

		/// <summary>
		/// Raised only inside InternalSetAutoScrollMinSize, so that the AutoScroll setter accepts a
		/// value even when the owner has multiple scroll regions.
		/// </summary>
		private bool allowSetAutoScroll;

		private bool dirtyOnNextScrollMessage;

		private VScrollProperties verticalScroll = null;

		private HScrollProperties horizontalScroll = null;

		private object horizontalScrollbarInfo;

		private bool hScroll;

		private bool initializingDesigner;

		private IAutoScrollControl owner;

		private bool mDesignMode;

		private object verticalScrollbarInfo;

		private bool vScroll;

		private object contextMenu;

		/// <summary>
		/// The public Margin and ImeMode setters throw, so the constructor writes zero margin and
		/// inherited IME mode straight to the base. This keeps the base values in line with what
		/// those getters report.
		/// </summary>
		internal AutoScrollContainerPanel(IAutoScrollControl owner)
		{
			this.owner = owner;
			base.Margin = new MonoPadding(0);
			base.ImeMode = MonoImeMode.Inherit;
		}

		/// <summary>
		/// On disposal the two scrollbar info references are dropped before base disposal runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.horizontalScrollbarInfo != null)
				{
					this.horizontalScrollbarInfo = null;
				}
				if (this.verticalScrollbarInfo != null)
				{
					this.verticalScrollbarInfo = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Reports the current size whatever size is proposed; InternalGetPreferredSize gives the
		/// base class's calculation to the owner.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			return this.Size;
		}

		protected void SetClientSizeCore(int x, int y)
		{
			throw new InvalidOperationException("AutoScrollContainerPanel_InvalidOperationException_CannotModifyClientSize");
		}

		internal object GetHorizontalScrollbarInfo()
		{
			return this.horizontalScrollbarInfo;
		}

		internal object GetVerticalScrollbarInfo()
		{
			return this.verticalScrollbarInfo;
		}

		internal virtual void InitializeScrollInfo(bool vertical, object scrollBarInfo)
		{
		}

		internal Size InternalGetPreferredSize(Size proposedSize)
		{
			return base.GetPreferredSize(proposedSize);
		}

		/// <summary>
		/// Returns early when the value is unchanged, so the base setter runs only on an actual
		/// change.
		/// </summary>
		internal void InternalSetAutoScroll(bool autoScrollValue)
		{
			if (base.AutoScroll == autoScrollValue)
			{
				return;
			}
			base.AutoScroll = autoScrollValue;
		}

		internal void InternalSetAutoScrollMargin(Size autoScrollMargin)
		{
			base.AutoScrollMargin = autoScrollMargin;
		}

		/// <summary>
		/// Unchanged sizes return early. Otherwise allowSetAutoScroll is raised for the base
		/// assignment and restored in finally, so its earlier value comes back even if the setter
		/// throws and an outer caller's raised flag is not cleared by a nested call.
		/// </summary>
		internal void InternalSetAutoScrollMinSize(Size autoScrollMinSize)
		{
			if (base.AutoScrollMinSize == autoScrollMinSize)
			{
				return;
			}
			bool flag = this.allowSetAutoScroll;
			try
			{
				this.allowSetAutoScroll = true;
				base.AutoScrollMinSize = autoScrollMinSize;
			}
			finally
			{
				this.allowSetAutoScroll = flag;
			}
		}

		internal void InternalSetAutoSize(bool autoSize)
		{
			base.AutoSize = autoSize;
		}

		internal void InternalSetAutoSizeMode(MonoAutoSizeMode autoSizeMode)
		{
			base.AutoSizeMode = autoSizeMode;
		}

		internal void InternalSetBackColor(Color color)
		{
			base.BackColor = color;
		}

		internal void InternalSetBounds(Rectangle bounds)
		{
			this.InternalSetBounds(bounds, MonoBoundsSpecified.All);
		}

		/// <summary>
		/// Compares the old bounds before SetBounds, since afterwards Bounds already holds the new
		/// value; specified limits which parts the base applies.
		/// </summary>
		internal void InternalSetBounds(Rectangle bounds, MonoBoundsSpecified specified)
		{
			bool flag = base.Bounds != bounds;
			base.SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height, specified);
            if (!flag || !base.IsHandleCreated)
            {
            }
		}

		internal void InternalSetLocation(Point location)
		{
			base.Location = location;
		}

		internal void InternalSetRightToLeft(MonoRightToLeft rightToLeft)
		{
			base.RightToLeft = rightToLeft;
		}

		internal void InternalSetSize(Size size)
		{
			base.Size = size;
		}

		internal void OnScrollBarLookChanged()
		{
            if (!this.Owner.HasScrollBarLook)
            {
            }
		}

		/// <summary>
		/// Scroll events that leave the value unchanged are ignored, except EndScroll and
		/// ThumbPosition, which always reach UpdateScrollInfo with the horizontal info.
		/// </summary>
		private void OnHorizontalScroll(object sender, MonoScrollEventArgs e)
		{
			if (e.Type != MonoScrollEventType.EndScroll && e.Type != MonoScrollEventType.ThumbPosition && e.OldValue == e.NewValue)
			{
				return;
			}
			this.UpdateScrollInfo(e, false, this.horizontalScrollbarInfo);
		}

		/// <summary>
		/// Vertical twin of OnHorizontalScroll with the same filter, passing true and the vertical
		/// scrollbar info.
		/// </summary>
		private void OnVerticalScroll(object sender, MonoScrollEventArgs e)
		{
			if (e.Type != MonoScrollEventType.EndScroll && e.Type != MonoScrollEventType.ThumbPosition && e.OldValue == e.NewValue)
			{
				return;
			}
			this.UpdateScrollInfo(e, true, this.verticalScrollbarInfo);
		}

		internal abstract void DirtyOwnerElement();

		internal virtual void UpdateScrollInfo(MonoScrollEventArgs e, bool vertical, object scrollBarInfo)
		{
		}
	}
}
