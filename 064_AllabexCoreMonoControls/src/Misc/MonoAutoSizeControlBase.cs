/*
 * Base for controls whose size can follow their content. GetPreferredSize clamps the proposed size
 * to MinimumSize and MaximumSize, asks the subclass's CalculatePreferredSize, clamps again and
 * caches the answer for that proposal. UpdateAutoSize clears that cache and, when AutoSize is on,
 * sets Size to PreferredSize, or marks the resize as pending for EndUpdate while the control is
 * updating. Text, property, font and app style changes, handle creation and AutoSizeHeightOnly all
 * go through UpdateAutoSize. In height-only mode, MaximumSize is pinned to the current width so
 * that only the height follows the content.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Allabex.Core.MonoControls.Misc
{
	public abstract class MonoAutoSizeControlBase : MonoControlBase
	{
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			// Turning AutoSize on remembers the current size, but only once the handle exists.
			// Turning it off restores that size unless it still holds the (-1, -1) marker, which
			// means no size was recorded. Either way a property change is reported.
			set
			{
				if (value == this.AutoSize)
				{
					return;
				}
				base.AutoSize = value;
				if (value)
				{
					if (this.IsHandleCreated)
					{
						this.nonAutoSize = this.Size;
					}
				}
				else if (this.nonAutoSize != new Size(-1, -1))
				{
					this.Size = this.nonAutoSize;
				}
				this.NotifyPropChange(MonoControlBasePropertyIds.AutoSize);
			}
		}

		/// <summary>
		/// (-1, -1) marks that no size has been saved for restoring when AutoSize is turned off.
		/// </summary>
		private Size nonAutoSize = new Size(-1, -1);

		/// <summary>
		/// When false, UpdateMaximumSize does nothing. Methods that change it save the old value
		/// and restore it in finally.
		/// </summary>
		private bool shouldUpdateMaximumSize = true;

		private bool isAutoSizePending;

		protected internal virtual bool ReserveImageShadowSpace
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Width may be changed by hand unless AutoSize is on without height-only mode; in
		/// height-only mode only the height follows the content.
		/// </summary>
		internal bool IsWidthResizeAllowed
		{
			get
			{
				return !this.AutoSize || this.AutoSizeHeightOnly;
			}
		}

		private Size? lastPreferredSize = null;

		private Size? lastProposedSize = null;

		private bool autoSizeHeightOnly;

		protected virtual bool AutoSizeHeightOnly
		{
			get
			{
				return this.autoSizeHeightOnly;
			}
			// A change re-pins MaximumSize to the current width (only while turning height-only
			// mode on) and then recomputes the auto size.
			set
			{
				if (value == this.autoSizeHeightOnly)
				{
					return;
				}
				this.autoSizeHeightOnly = value;
				this.UpdateMaximumSize(base.Width);
				this.UpdateAutoSize();
			}
		}

		protected internal Size GetRequiredImageAndTextSize(Size proposedSize)
		{
			return this.CalculateRequiredImageAndTextSize(proposedSize);
		}

		/// <summary>
		/// A maximum of 0 or int.MaxValue counts as unbounded (2,000,000,000), and the minimum is
		/// applied last so it wins. For example, min (10, 10), max (0, 50) and proposed (5, 80)
		/// give (10, 50).
		/// </summary>
		private void ApplyBoundsConstraints(ref Size proposedSize)
		{
			Size minimumSize = this.MinimumSize;
			Size maximumSize = this.MaximumSize;
			if (maximumSize.Width == 0 || maximumSize.Width == 2147483647)
			{
				maximumSize.Width = 2000000000;
			}
			if (maximumSize.Height == 0 || maximumSize.Height == 2147483647)
			{
				maximumSize.Height = 2000000000;
			}
			proposedSize.Width = Math.Max(minimumSize.Width, Math.Min(proposedSize.Width, maximumSize.Width));
			proposedSize.Height = Math.Max(minimumSize.Height, Math.Min(proposedSize.Height, maximumSize.Height));
		}

		protected abstract int CalculateWidthAvailable(int width);

		/// <summary>
		/// The first UpdateMaximumSize uses the requested width. The flag is forced true during the
		/// base call and then restored, and the last call pins MaximumSize to the width actually
		/// applied.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, MonoBoundsSpecified specified)
		{
			this.UpdateMaximumSize(width);
			bool flag = this.shouldUpdateMaximumSize;
			try
			{
				this.shouldUpdateMaximumSize = true;
				base.SetBoundsCore(x, y, width, height, specified);
			}
			finally
			{
				this.shouldUpdateMaximumSize = flag;
			}
			this.UpdateMaximumSize(base.Width);
		}

		/// <summary>
		/// The cache is cleared even when AutoSize is off, so the next GetPreferredSize computes
		/// again. While IsUpdating, only a pending flag is set, and EndUpdate applies it.
		/// </summary>
		protected void UpdateAutoSize()
		{
			this.lastPreferredSize = null;
			this.lastProposedSize = null;
			if (!this.AutoSize || base.IsDisposed || base.Disposing)
			{
				return;
			}
			if (this.IsUpdating)
			{
				this.isAutoSizePending = true;
				return;
			}
			this.SyncSizeToPreferredSize();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (!this.AutoSize)
			{
				return;
			}
			this.UpdateAutoSize();
		}

		/// <summary>
		/// The size is updated before the base handler runs.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			this.UpdateAutoSize();
			base.OnTextChanged(e);
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			this.UpdateAutoSize();
			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Returns empty when no image is set on the appearance. An explicit ImageSize wins;
		/// otherwise the resolved image's own size is used, and empty if it resolves to null.
		/// </summary>
		internal Size GetImageSize(ref MonoAppearanceData appearance)
		{
			if (!appearance.HasPropertyBeenSet(MonoAppearancePropFlags.Image))
			{
				return Size.Empty;
			}
			Size result = this.ImageSize;
			if (result.IsEmpty)
			{
				Image image = appearance.GetImage(this.ImageList);
				if (image == null)
				{
					return Size.Empty;
				}
				result = image.Size;
			}
			return result;
		}

		/// <summary>
		/// A resize deferred by UpdateAutoSize is applied once, before the base ends the update.
		/// </summary>
		public override void EndUpdate(bool invalidate)
		{
			if (this.isAutoSizePending)
			{
				this.isAutoSizePending = false;
				this.SyncSizeToPreferredSize();
			}
			base.EndUpdate(invalidate);
		}

		protected abstract Size CalculatePreferredSize(Size proposedSize);

		/// <summary>
		/// Returns only the resolved image size, growing it by 2 pixels each way for the shadow
		/// when asked; a 16x16 image becomes 18x18.
		/// </summary>
		private Size CalculateRequiredImageAndTextSize(Size proposedSize)
		{
			MonoAppearanceData data = default(MonoAppearanceData);
			MonoAppearancePropFlags flags = MonoAppearancePropFlags.AllRender;
			this.ResolveAppearance(ref data, ref flags);
			Size imageSize = this.GetImageSize(ref data);
			if (this.ReserveImageShadowSpace && data.HasPropertyBeenSet(MonoAppearancePropFlags.Image))
			{
				imageSize.Width += 2;
				imageSize.Height += 2;
			}
			return imageSize;
		}

		/// <summary>
		/// A proposed width or height of 0 or 1 means unbounded; for example (0, 30) with no limits
		/// becomes (2,000,000,000, 30). The cache answers only when the clamped proposal equals the
		/// last one, and the result is clamped again because CalculatePreferredSize can return any
		/// size.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			if (proposedSize.Width == 0 || proposedSize.Width == 1)
			{
				proposedSize.Width = 2000000000;
			}
			if (proposedSize.Height == 0 || proposedSize.Height == 1)
			{
				proposedSize.Height = 2000000000;
			}
			this.ApplyBoundsConstraints(ref proposedSize);
			Size size;
			if (this.lastPreferredSize.HasValue && this.lastProposedSize.HasValue && this.lastProposedSize.Value == proposedSize)
			{
				size = this.lastPreferredSize.Value;
			}
			else
			{
				size = this.CalculatePreferredSize(proposedSize);
			}
			this.ApplyBoundsConstraints(ref size);
			this.lastPreferredSize = new Size?(size);
			this.lastProposedSize = new Size?(proposedSize);
			return size;
		}

		protected internal override void OnAppStyleChanged()
		{
			base.OnAppStyleChanged();
			this.UpdateAutoSize();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			this.UpdateAutoSize();
		}

		/// <summary>
		/// The flag is cleared while Size takes PreferredSize, so any UpdateMaximumSize call that
		/// sees it cleared leaves MaximumSize alone.
		/// </summary>
		private void SyncSizeToPreferredSize()
		{
			bool flag = this.shouldUpdateMaximumSize;
			try
			{
				this.shouldUpdateMaximumSize = false;
				this.Size = this.PreferredSize;
			}
			finally
			{
				this.shouldUpdateMaximumSize = flag;
			}
		}

		/// <summary>
		/// Acts only in height-only mode while the flag is set. A height of 0 counts as unbounded
		/// in ApplyBoundsConstraints, so width 120 gives MaximumSize (120, 0), which caps the width
		/// at 120 and leaves the height free.
		/// </summary>
		private void UpdateMaximumSize(int width)
		{
			if (!this.AutoSizeHeightOnly)
			{
				return;
			}
			if (!this.shouldUpdateMaximumSize)
			{
				return;
			}
			this.MaximumSize = new Size(width, 0);
		}
	}
}
