/*
 * Works out the logical-to-device mapping for GDI-style map modes from a device size and its
 * horizontal and vertical DPI. The fixed-unit hooks set the window to the device size, with its
 * height negated, and the page to that size in the mode's units. In MM_ISOTROPIC and
 * MM_ANISOTROPIC callers supply the sizes, and isotropic mode keeps the scale equal on both axes.
 * Every public setter ends with the base UpdateTransform, so the transform follows the latest
 * state.
 */
using System;
using System.Drawing;

internal sealed class MapModeScaler : MapScaleBase
{
	/// <summary>
	/// A 1 by 1 window and page give a scale of 1, which is used for MM_TEXT and by
	/// ResetToUnitSize.
	/// </summary>
	private static readonly SizeF UnitSize;

	private readonly SizeF deviceSize;

	private readonly float dpiX;

	private readonly float dpiY;

	public MapModeScaler(SizeF size, float horizontalDpi, float verticalDpi)
	{
		deviceSize = size;
		dpiX = horizontalDpi;
		dpiY = verticalDpi;
		// mapMode, windowSize and pageSize are base-class fields; the scaler starts in MM_TEXT at
		// unit scale.
		mapMode = MapMode2.MM_TEXT;
		windowSize = UnitSize;
		pageSize = UnitSize;
	}

	protected override void ResetToUnitSize()
	{
		windowSize = UnitSize;
		pageSize = UnitSize;
	}

	protected override void SetMillimeterUnits()
	{
		// 254 units per inch means tenths of a millimetre; the other hooks pass 2540, 100, 1000
		// and 1440 the same way.
		ApplyUnitScale(254f);
	}

	protected override void SetHimetricUnits()
	{
		ApplyUnitScale(2540f);
	}

	protected override void SetHundredthsOfInch()
	{
		ApplyUnitScale(100f);
	}

	protected override void SetThousandthsOfInch()
	{
		ApplyUnitScale(1000f);
	}

	protected override void SetTwipsUnits()
	{
		ApplyUnitScale(1440f);
	}

	private void ApplyUnitScale(float unitsPerInch)
	{
		// Negating the height flips the y axis between the two spaces.
		windowSize = new SizeF(deviceSize.Width, -deviceSize.Height);
		// Device size in inches times units per inch; e.g. 960 px at 96 dpi with 254 gives 10 ×
		// 254 = 2540.
		pageSize = new SizeF(deviceSize.Width / dpiX * unitsPerInch, deviceSize.Height / dpiY * unitsPerInch);
	}

	public override void SetPageSize(SizeF size)
	{
		// Fixed-unit modes ignore the requested size but still refresh the transform; any other
		// mode value throws.
		switch (mapMode)
		{
		default:
			throw new InvalidOperationException("Unexpected map mode.");
		case MapMode2.MM_ISOTROPIC:
			SetIsotropicPageSize(size);
			break;
		case MapMode2.MM_ANISOTROPIC:
			pageSize = size;
			break;
		case MapMode2.MM_TEXT:
		case MapMode2.MM_LOMETRIC:
		case MapMode2.MM_HIMETRIC:
		case MapMode2.MM_LOENGLISH:
		case MapMode2.MM_HIENGLISH:
		case MapMode2.MM_TWIPS:
			break;
		}
		UpdateTransform();
	}

	public override void SetWindowSize(SizeF size)
	{
		switch (mapMode)
		{
		default:
			throw new InvalidOperationException("Unexpected map mode.");
		case MapMode2.MM_ISOTROPIC:
			SetIsotropicWindowSize(size);
			break;
		case MapMode2.MM_ANISOTROPIC:
			windowSize = size;
			break;
		case MapMode2.MM_TEXT:
		case MapMode2.MM_LOMETRIC:
		case MapMode2.MM_HIMETRIC:
		case MapMode2.MM_LOENGLISH:
		case MapMode2.MM_HIENGLISH:
		case MapMode2.MM_TWIPS:
			break;
		}
		UpdateTransform();
	}

	private void SetIsotropicPageSize(SizeF size)
	{
		pageSize = size;
		// Re-fits the current window to the new page aspect, so scaling stays equal on both axes.
		SetIsotropicWindowSize(windowSize);
	}

	private void SetIsotropicWindowSize(SizeF size)
	{
		float aspect = Math.Abs(pageSize.Width / pageSize.Height);
		float dpiRatio = dpiX / dpiY;
		float ratio = aspect * dpiRatio;
		// The ratio combines page aspect with DPI ratio, and the side that is too long is shrunk,
		// keeping signs. E.g. page 100×50 at equal DPI gives ratio 2, and a window of 300×100
		// becomes 200×100.
		windowSize = ((!(Math.Abs(size.Height) * ratio < Math.Abs(size.Width))) ? new SizeF(size.Width, Math.Sign(size.Height) * Math.Abs(size.Width) / ratio) : new SizeF(Math.Sign(size.Width) * Math.Abs(size.Height) * ratio, size.Height));
	}

	public override void SetPageOrigin(PointF origin)
	{
		// Origins are stored in every map mode without checks.
		pageOrigin = origin;
		UpdateTransform();
	}

	public override void SetWindowOrigin(PointF origin)
	{
		windowOrigin = origin;
		UpdateTransform();
	}

	static MapModeScaler()
	{
		UnitSize = new SizeF(1f, 1f);
	}
}
