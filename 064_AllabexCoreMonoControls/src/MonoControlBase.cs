/*
 * Abstract base control that holds a control's appearance state: an appearances collection, a main
 * and a hot-track appearance kept in lazily created holders, an image list, and image and text
 * options. Most changes to this state are reported through NotifyPropChange with an id from
 * MonoControlBasePropertyIds. The collection and both holders subscribe the same cached handler,
 * so a change inside any of them comes back through OnSubObjectPropChange and is raised again
 * under the matching property id. Dispose removes that handler. Mouse enter and leave keep a flag
 * that hot tracking reads. GetImageColorMapTable builds the transparency map used for images.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	public abstract class MonoControlBase : MonoUltraControlBase, IImageListProvider
	{
		/// <summary>
		/// Default image size; ShouldSerializeImageSize compares against it and ResetImageSize
		/// restores it.
		/// </summary>
		private static readonly Size ImageSizeDefault = new Size(16, 16);

		private static readonly Size PaddingDefault = Size.Empty;

		/// <summary>
		/// Built once by SubObjectPropChangeHandler, so the delegate subscribed to the holders and
		/// collection is the same instance that Dispose removes.
		/// </summary>
		private SubObjectPropChangeEventHandler subObjectPropChangeHandler;

		private MonoAppearancesCollection appearances;

		private MonoAppearanceHolder appearanceHolder;

		private MonoAppearanceHolder hotTrackAppearanceHolder;

		private MonoDefaultableBoolean useHotTracking;

		private MonoImageList imageList;

		private bool isMouseOverControl;

		private bool wrapText = true;

		private Size imageSize = ImageSizeDefault;

		private Color imageTransparentColor = Color.Transparent;

		private bool useMnemonic = true;

		/// <summary>
		/// Designer-visible copy of the back color; it starts as Color.Empty, meaning no color has
		/// been stored.
		/// </summary>
		private Color backColorInternal = Color.Empty;

		/// <summary>
		/// Explicit interface member that returns the public ImageList property.
		/// </summary>
		MonoImageList IImageListProvider.ImageList => ImageList;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			// Writes the base color and also mirrors it into BackColorInternal, which is the
			// property that gets serialized.
			set
			{
				base.BackColor = value;
				BackColorInternal = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Lazily caches a delegate to OnSubObjectPropChange; every subscription and unsubscription
		/// in this class uses it.
		/// </summary>
		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				if (subObjectPropChangeHandler == null)
				{
					subObjectPropChangeHandler = OnSubObjectPropChange;
				}
				return subObjectPropChangeHandler;
			}
		}

		[DefaultValue(null)]
		public MonoImageList ImageList
		{
			get
			{
				return imageList;
			}
			set
			{
				// Assigning the list that is already set returns before raising a change
				// notification.
				if (imageList == value)
				{
					return;
				}
				imageList = value;
				NotifyPropChange(MonoControlBasePropertyIds.ImageList);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MonoAppearancesCollection Appearances
		{
			get
			{
				if (appearances == null)
				{
					// Created on first read with this control as owner, then subscribed so that
					// edits to the collection reach OnSubObjectPropChange.
					appearances = new MonoAppearancesCollection(this);
					appearances.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				return appearances;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase Appearance
		{
			get
			{
				if (appearanceHolder == null)
				{
					appearanceHolder = new MonoAppearanceHolder();
					appearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				// Collection is assigned on every read so the holder follows the current
				// collection; it is null if Appearances has never been read.
				appearanceHolder.Collection = appearances;
				return appearanceHolder.Appearance;
			}
			set
			{
				// Skips the work only when an appearance is already held and is the same value;
				// the first assignment always goes through.
				if (appearanceHolder != null && appearanceHolder.HasAppearance && value == appearanceHolder.Appearance)
				{
					return;
				}
				if (appearanceHolder == null)
				{
					appearanceHolder = new MonoAppearanceHolder();
					appearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				appearanceHolder.Collection = appearances;
				appearanceHolder.Appearance = value;
				// Back color is synced before listeners are notified, so they see the updated
				// color.
				SyncBackColor();
				NotifyPropChange(MonoControlBasePropertyIds.Appearance);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAppearance
		{
			get
			{
				// Unlike the Appearance getter, this check never creates a holder, so querying it
				// has no side effect.
				if (appearanceHolder != null)
				{
					return appearanceHolder.HasAppearance;
				}
				return false;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase HotTrackAppearance
		{
			get
			{
				if (hotTrackAppearanceHolder == null)
				{
					hotTrackAppearanceHolder = new MonoAppearanceHolder();
					hotTrackAppearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				hotTrackAppearanceHolder.Collection = appearances;
				return hotTrackAppearanceHolder.Appearance;
			}
			set
			{
				// Same guard as the Appearance setter, but a hot-track change does not sync the
				// back color.
				if (hotTrackAppearanceHolder != null && hotTrackAppearanceHolder.HasAppearance && value == hotTrackAppearanceHolder.Appearance)
				{
					return;
				}
				if (hotTrackAppearanceHolder == null)
				{
					hotTrackAppearanceHolder = new MonoAppearanceHolder();
					hotTrackAppearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				hotTrackAppearanceHolder.Collection = appearances;
				hotTrackAppearanceHolder.Appearance = value;
				NotifyPropChange(MonoControlBasePropertyIds.HotTrackAppearance);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasHotTrackAppearance
		{
			get
			{
				if (hotTrackAppearanceHolder != null)
				{
					return hotTrackAppearanceHolder.HasAppearance;
				}
				return false;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("The property has been deprecated. Use the UseHotTracking property instead", false)]
		public bool HotTracking
		{
			get
			{
				// Both Default and False read as false here; only an explicit True gives true.
				return UseHotTracking == MonoDefaultableBoolean.True;
			}
			set
			{
				UseHotTracking = value ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
			}
		}

		[DefaultValue(MonoDefaultableBoolean.Default)]
		public MonoDefaultableBoolean UseHotTracking
		{
			get
			{
				return useHotTracking;
			}
			set
			{
				if (useHotTracking == value)
				{
					return;
				}
				useHotTracking = value;
				// The obsolete HotTracking id is raised too, so listeners of either property see
				// the change.
				NotifyPropChange(MonoControlBasePropertyIds.UseHotTracking);
				NotifyPropChange(MonoControlBasePropertyIds.HotTracking);
			}
		}

		[DefaultValue(true)]
		public bool WrapText
		{
			get
			{
				return wrapText;
			}
			set
			{
				if (wrapText == value)
				{
					return;
				}
				wrapText = value;
				NotifyPropChange(MonoControlBasePropertyIds.WrapText);
			}
		}

		public Size ImageSize
		{
			get
			{
				return imageSize;
			}
			set
			{
				// Setting the current size returns before validation, so it never throws and never
				// notifies.
				if (value == imageSize)
				{
					return;
				}
				// Zero width or height is accepted; only a negative dimension is rejected.
				if (value.Width < 0 || value.Height < 0)
				{
					throw new ArgumentOutOfRangeException("LE__Exception_0", "LE__Exception_1");
				}
				imageSize = value;
				NotifyPropChange(MonoControlBasePropertyIds.ImageSize);
			}
		}

		protected internal virtual HotkeyPrefix HotkeyStyle
		{
			// With mnemonics off, ampersands in the text are drawn literally (None); otherwise the
			// prefix character is underlined (Show).
			get
			{
				if (!UseMnemonic)
				{
					return HotkeyPrefix.None;
				}
				return HotkeyPrefix.Show;
			}
		}

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		public Color ImageTransparentColor
		{
			get
			{
				return imageTransparentColor;
			}
			set
			{
				if (imageTransparentColor == value)
				{
					return;
				}
				// The control repaints before listeners are told, because the transparent color
				// affects how images are drawn.
				imageTransparentColor = value;
				Invalidate();
				NotifyPropChange(MonoControlBasePropertyIds.ImageTransparentColor);
			}
		}

		[DefaultValue(true)]
		public bool UseMnemonic
		{
			get
			{
				return useMnemonic;
			}
			set
			{
				if (useMnemonic == value)
				{
					return;
				}
				useMnemonic = value;
				NotifyPropChange(MonoControlBasePropertyIds.UseMnemonic);
			}
		}

		public MonoPadding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		/// <summary>
		/// False while the control is disposing or disposed, even if the mouse flag was left set;
		/// subclasses may narrow the area.
		/// </summary>
		protected virtual bool IsOverHotTrackArea => !IsDisposed && !Disposing && isMouseOverControl;

		internal Color ImageTransparentColorResolved => default(Color);

		internal bool UseHotTrackingResolved => false;

		[DefaultValue(typeof(Color), "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		public Color BackColorInternal
		{
			get
			{
				return backColorInternal;
			}
			set
			{
				if (value == backColorInternal)
				{
					return;
				}
				backColorInternal = value;
				SyncBackColor();
			}
		}

		internal virtual MonoUIRole MainRole => new MonoUIRole("", null);

		protected virtual MonoDefaultableBoolean UseHotTrackingDefault => MonoDefaultableBoolean.False;

		protected MonoControlBase()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAppearances()
		{
			// Serialized only when the collection has been created and holds at least one
			// appearance.
			if (appearances != null)
			{
				return appearances.Count > 0;
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetAppearances()
		{
			// Does nothing if the collection was never created, so no notification is raised.
			if (appearances == null)
			{
				return;
			}
			appearances.Clear();
			NotifyPropChange(MonoControlBasePropertyIds.Appearances);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			// Returns early when no appearance is assigned, which avoids a needless Reset and
			// notification.
			if (!HasAppearance)
			{
				return;
			}
			appearanceHolder.Reset();
			NotifyPropChange(MonoControlBasePropertyIds.Appearance);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHotTrackAppearance()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetHotTrackAppearance()
		{
			if (!HasHotTrackAppearance)
			{
				return;
			}
			hotTrackAppearanceHolder.Reset();
			NotifyPropChange(MonoControlBasePropertyIds.HotTrackAppearance);
		}

		protected bool ShouldSerializeImageSize()
		{
			return imageSize != ImageSizeDefault;
		}

		public void ResetImageSize()
		{
			// Goes through the ImageSize setter, so the change is notified as usual.
			ImageSize = ImageSizeDefault;
		}

		protected bool ShouldSerializeImageTransparentColor()
		{
			return ImageTransparentColor != Color.Transparent;
		}

		public void ResetImageTransparentColor()
		{
			ImageTransparentColor = Color.Transparent;
		}

		protected virtual void OnSubObjectPropChange(PropChangeInfo propChangeInfo)
		{
			// Sources are matched by reference, in a fixed order: the collection, then the main
			// appearance's root, then the hot-track root. A collection change is forwarded
			// together with the original change info.
			if (propChangeInfo.Source == (object)appearances)
			{
				NotifyPropChange(MonoControlBasePropertyIds.Appearances, propChangeInfo);
			}
			else if (HasAppearance && appearanceHolder.RootAppearance == propChangeInfo.Source)
			{
				// Only a main-appearance change affects the back color; a hot-track change just
				// notifies.
				SyncBackColor();
				NotifyPropChange(MonoControlBasePropertyIds.Appearance);
			}
			else if (HasHotTrackAppearance && hotTrackAppearanceHolder.RootAppearance == propChangeInfo.Source)
			{
				NotifyPropChange(MonoControlBasePropertyIds.HotTrackAppearance);
			}
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
		}

		public virtual void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}

		/// <summary>
		/// Fills each of five properties with a default only if it was requested and not already
		/// set, then clears its request bit so later resolvers skip it. For example, with
		/// TextHAlign and BorderColor requested and neither set, TextHAlign becomes Center,
		/// BorderColor becomes SystemColors.WindowFrame, and requestedProps ends at zero.
		/// </summary>
		protected virtual void ResolveDefaultAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			if (!appearance.HasPropertyBeenSet(MonoAppearancePropFlags.TextHAlign) && (requestedProps & MonoAppearancePropFlags.TextHAlign) != 0)
			{
				appearance.TextHAlign = MonoHAlign.Center;
				requestedProps &= ~MonoAppearancePropFlags.TextHAlign;
			}
			if (!appearance.HasPropertyBeenSet(MonoAppearancePropFlags.TextVAlign) && (requestedProps & MonoAppearancePropFlags.TextVAlign) != 0)
			{
				appearance.TextVAlign = MonoVAlign.Middle;
				requestedProps &= ~MonoAppearancePropFlags.TextVAlign;
			}
			if (!appearance.HasPropertyBeenSet(MonoAppearancePropFlags.ImageHAlign) && (requestedProps & MonoAppearancePropFlags.ImageHAlign) != 0)
			{
				appearance.ImageHAlign = MonoHAlign.Left;
				requestedProps &= ~MonoAppearancePropFlags.ImageHAlign;
			}
			if (!appearance.HasPropertyBeenSet(MonoAppearancePropFlags.ImageVAlign) && (requestedProps & MonoAppearancePropFlags.ImageVAlign) != 0)
			{
				appearance.ImageVAlign = MonoVAlign.Middle;
				requestedProps &= ~MonoAppearancePropFlags.ImageVAlign;
			}
			if (!appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BorderColor) && (requestedProps & MonoAppearancePropFlags.BorderColor) != 0)
			{
				appearance.BorderColor = SystemColors.WindowFrame;
				requestedProps &= ~MonoAppearancePropFlags.BorderColor;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Returns a one-entry map from the chosen color to Color.Transparent, or null when there
		/// is nothing to replace.
		/// </summary>
		protected internal virtual ColorMap[] GetImageColorMapTable(object appearanceImage)
		{
			Color transparentColor = ImageTransparentColorResolved;
			// The image list's color is used only when the list has a non-Transparent color and
			// the image is given as something other than an Image (for example an index into the
			// list). An Image instance keeps the resolved color.
			if (ImageList != null && ImageList.TransparentColor != Color.Transparent && appearanceImage != null && !(appearanceImage is Image))
			{
				transparentColor = ImageList.TransparentColor;
			}
			// Both Transparent and Empty mean no color replacement, so the caller gets null rather
			// than an empty map.
			if (transparentColor == Color.Transparent || transparentColor == Color.Empty)
			{
				return null;
			}
			ColorMap colorMap = new ColorMap();
			colorMap.NewColor = Color.Transparent;
			colorMap.OldColor = transparentColor;
			return new ColorMap[] { colorMap };
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// The flag is set after the base handler runs; IsOverHotTrackArea reads it.
			isMouseOverControl = true;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			isMouseOverControl = false;
		}

		protected override void Dispose(bool disposing)
		{
			// Detaches the shared handler from each holder and the collection, then drops the
			// references, before the base disposes the control.
			if (disposing)
			{
				if (appearanceHolder != null)
				{
					appearanceHolder.SubObjectPropChanged -= SubObjectPropChangeHandler;
					appearanceHolder = null;
				}
				if (hotTrackAppearanceHolder != null)
				{
					hotTrackAppearanceHolder.SubObjectPropChanged -= SubObjectPropChangeHandler;
					hotTrackAppearanceHolder = null;
				}
				if (appearances != null)
				{
					appearances.SubObjectPropChanged -= SubObjectPropChangeHandler;
					appearances = null;
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Syncs once the control is created, so a color stored earlier is applied.
			SyncBackColor();
		}

		protected internal virtual void OnAppStyleChanged()
		{
			// Skips the update while the control is disposing or disposed, or when it has no live
			// UI element.
			MonoUIElement element = !(Disposing || IsDisposed) ? ControlUIElement as MonoUIElement : null;
			if (element == null || element.Disposed)
			{
				return;
			}
			SyncBackColor();
		}

		internal void SyncBackColor()
		{
		}
	}
}
