namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Converts colours between System.Drawing and GDK (GDK keeps no alpha).
	/// </summary>
	public static class ColorUtils
	{
		public static Gdk.Color ToGdkColor(this System.Drawing.Color color)
		{
			return new Gdk.Color(color.R, color.G, color.B);
		}

		public static System.Drawing.Color ToDrawingColor(this Gdk.Color color)
		{
			// GDK channels are 16 bits; the high byte is the 8-bit value.
			return System.Drawing.Color.FromArgb(color.Red >> 8, color.Green >> 8, color.Blue >> 8);
		}
	}
}
