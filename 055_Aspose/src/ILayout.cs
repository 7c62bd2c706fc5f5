/// <summary>
/// Layout arranged in a plot area for a given size and axis position, with settable width, height
/// and direction.
/// </summary>
internal interface ILayout
{
	void Arrange(IPlotArea area, IItemMeasurer measurer, double width, double height, AxisPosition position);

	void SetWidth(double value);

	void SetHeight(double value);

	double GetSpacing();

	void SetDirection(LayoutDirection direction);
}
