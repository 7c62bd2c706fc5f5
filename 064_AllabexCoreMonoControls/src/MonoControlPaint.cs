using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Colour and image helpers for painting controls.
	/// </summary>
	public static class MonoControlPaint
	{
		/// <summary>
		/// A darker colour: percOfDarkDark 0 is a bit darker, 1 is black.
		/// </summary>
		public static Color Dark(Color baseColor, float percOfDarkDark)
		{
			float factor = 0.75f - 0.75f * Math.Max(0f, Math.Min(1f, percOfDarkDark));
			return Color.FromArgb(baseColor.A, (int)(baseColor.R * factor), (int)(baseColor.G * factor), (int)(baseColor.B * factor));
		}

		/// <summary>
		/// A lighter colour: percOfLightLight 0 is a bit lighter, 1 is white.
		/// </summary>
		public static Color Light(Color baseColor, float percOfLightLight)
		{
			float t = 0.25f + 0.75f * Math.Max(0f, Math.Min(1f, percOfLightLight));
			return Color.FromArgb(baseColor.A,
				(int)(baseColor.R + (255 - baseColor.R) * t),
				(int)(baseColor.G + (255 - baseColor.G) * t),
				(int)(baseColor.B + (255 - baseColor.B) * t));
		}

		/// <summary>
		/// True when the image has any pixel that is not fully opaque.
		/// </summary>
		public static bool IsImageTransparent(Image backgroundImage)
		{
			Bitmap bitmap = backgroundImage as Bitmap;
			if (bitmap == null || !Image.IsAlphaPixelFormat(bitmap.PixelFormat))
				return false;

			for (int y = 0; y < bitmap.Height; y++)
			{
				for (int x = 0; x < bitmap.Width; x++)
				{
					if (bitmap.GetPixel(x, y).A < 255)
						return true;
				}
			}

			return false;
		}
	}
}
