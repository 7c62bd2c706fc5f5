/// <summary>
/// Utility methods for adjusting font sizes.
/// </summary>
internal sealed class TextMetricsHelper {
	/// <summary>This is an empty constructor.</summary>
	public TextMetricsHelper() {}

	/// <summary>
	/// Reduces a font size by two points, with a minimum of two points.
	/// </summary>
	internal static float AdjustFontSize(float value) {
		// For example 10 becomes 8, while 3 becomes 2 because of the floor.
		float basicValue = value - 2;

		// Inputs below four points all give the two-point floor, and negative sizes do too.
		if (basicValue < 2) {
			basicValue = 2;
		}
		return basicValue;
	}


    /// <summary>
    /// Reduces the size like AdjustFontSize and then passes the result through the unit conversion
    /// to get an integer.
    /// </summary>
    internal static int AdjustFontSizeRounded( float fontSize )
    {
        return UnitConverter.smethod_65( AdjustFontSize( fontSize ) );
    }

}
