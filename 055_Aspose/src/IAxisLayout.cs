/// <summary>
/// Axis layout placed in a plot area by Arrange or the boolean-returning TryArrange through a
/// measurer, with settable minimum, maximum, major and minor units and crossing value.
/// </summary>
internal interface IAxisLayout
{
	void Arrange(IPlotArea area, IItemMeasurer measurer);

	bool TryArrange(IPlotArea area, IItemMeasurer measurer);

	void SetMinimum(double value);

	void SetMaximum(double value);

	double GetMajorUnit();

	void SetMajorUnit(double value);

	double GetMinorUnit();

	void SetMinorUnit(double value);

	double GetCrossesAt();

	void SetCrossesAt(double value);

	double GetLength();
}
