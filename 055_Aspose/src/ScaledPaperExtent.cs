/*
 * Converts between window and viewport extents for a page of known paper size. It also multiplies
 * every fixed-scale viewport by the scaleX and scaleY given at construction. The object starts in
 * anisotropic mode, with equal window and viewport extents and origins. The fixed-scale overrides
 * rebuild both extents from the paper size and then apply the scale factors. SetExtent and
 * ApplyTransform change extents according to the current map mode and then call UpdateTransform.
 */
using System;
using System.Drawing;

internal sealed class ScaledPaperExtent : MapScaleBase
{
	private SizeF paperSize;
	private readonly float scaleX;
	private readonly float scaleY;

	public ScaledPaperExtent(SizeF paperSize, PointF origin, SizeF extent, float scaleX, float scaleY)
	{
		this.mapMode = MapMode2.Anisotropic;
		this.windowExtent = extent;
		this.viewportExtent = extent;
		this.windowOrigin = origin;
		this.viewportOrigin = origin;
		this.paperSize = paperSize;
		this.scaleX = scaleX;
		this.scaleY = scaleY;
	}

	protected override void ResetScale()
	{
		// Starting from 1×1 makes the viewport equal to just scaleX × scaleY.
		this.viewportExtent = new SizeF(1f, 1f);
		this.windowExtent = new SizeF(1f, 1f);
		this.ApplyScaleFactors();
	}

	protected override void ApplyScaleMm028()
	{
		this.ApplyFixedScale(0.28346458f);
	}

	protected override void ApplyScaleMm0028()
	{
		this.ApplyFixedScale(0.028346457f);
	}

	protected override void ApplyScale072()
	{
		this.ApplyFixedScale(0.71999997f);
	}

	protected override void ApplyScale0072()
	{
		this.ApplyFixedScale(0.072000004f);
	}

	protected override void ApplyScale005()
	{
		this.ApplyFixedScale(0.05f);
	}

	private void ApplyFixedScale(float unitsPerPoint)
	{
		// The viewport height is negated, which flips the vertical axis. For example, paper 100×50
		// gives a viewport of 100×-50.
		this.viewportExtent = new SizeF(this.paperSize.Width, -this.paperSize.Height);
		// For example, paper 100×50 with 0.05 gives a window of 2000×1000.
		this.windowExtent = new SizeF(this.paperSize.Width / unitsPerPoint, this.paperSize.Height / unitsPerPoint);
		this.ApplyScaleFactors();
	}

	private void ApplyScaleFactors()
	{
		// This multiplies the current viewport, so calling it twice compounds. Each caller first
		// sets the viewport again.
		this.viewportExtent = new SizeF(this.viewportExtent.Width * this.scaleX, this.viewportExtent.Height * this.scaleY);
	}

	public override void SetExtent(SizeF extent)
	{
		// Isotropic fits the extent to the viewport's aspect ratio. Anisotropic takes it as given.
		// The fixed modes ignore it. Any other mode throws.
		switch (this.mapMode)
		{
		case MapMode2.Isotropic:
			this.AdjustIsotropicExtent(extent);
			break;
		case MapMode2.Anisotropic:
			this.windowExtent = extent;
			break;
		case MapMode2.Text:
		case MapMode2.LoMetric:
		case MapMode2.HiMetric:
		case MapMode2.LoEnglish:
		case MapMode2.HiEnglish:
		case MapMode2.Twips:
			break;
		default:
			throw new InvalidOperationException("Unexpected map mode.");
		}
		this.UpdateTransform();
	}

	private void AdjustIsotropicExtent(SizeF extent)
	{
		// Grows one side of the requested extent so its aspect ratio matches the viewport's,
		// keeping each sign. For example, with viewport ratio 2, a request of 300×100 (ratio 3)
		// becomes 300×150, and 100×100 becomes 200×100.
		float requestedRatio = Math.Abs(extent.Width / extent.Height);
		float viewportRatio = Math.Abs(this.viewportExtent.Width / this.viewportExtent.Height);
		this.windowExtent = ((viewportRatio < requestedRatio) ? new SizeF(extent.Width, (float)Math.Sign(extent.Height) * Math.Abs(extent.Width) / viewportRatio) : new SizeF((float)Math.Sign(extent.Width) * Math.Abs(extent.Height) * viewportRatio, extent.Height));
	}

	public override void NoOpExtent(SizeF extent)
	{
	}

	public override void ApplyTransform(ScaleTransform transform)
	{
		switch (this.mapMode)
		{
		case MapMode2.Isotropic:
			this.ApplyIsotropicTransform(transform);
			break;
		case MapMode2.Anisotropic:
			this.viewportExtent = transform.Apply(this.viewportExtent);
			break;
		case MapMode2.Text:
		case MapMode2.LoMetric:
		case MapMode2.HiMetric:
		case MapMode2.LoEnglish:
		case MapMode2.HiEnglish:
		case MapMode2.Twips:
			break;
		default:
			throw new InvalidOperationException("Unexpected map mode.");
		}
		this.UpdateTransform();
	}

	private void ApplyIsotropicTransform(ScaleTransform transform)
	{
		this.viewportExtent = transform.Apply(this.viewportExtent);
		// After the viewport is scaled, the current window is fitted again so isotropic mode keeps
		// equal units on both axes.
		this.AdjustIsotropicExtent(this.windowExtent);
	}

	public override void SetOrigin(PointF origin)
	{
		// Only the window origin changes here, and the viewport origin stays the same.
		this.windowOrigin = origin;
		this.UpdateTransform();
	}

	public override void NoOpOrigin(PointF origin)
	{
	}
}
