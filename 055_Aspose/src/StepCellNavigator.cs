/// <summary>
/// Steps the cursor one cell per TryAdvance call, -1 for Left mode and +1 for Right; the
/// constructor reports any other mode as invalid.
/// </summary>
internal sealed class StepCellNavigator : CellNavigator
{
	private readonly int cellStep;

	internal StepCellNavigator(NavigationContext navigationContext) : base(navigationContext)
	{
		switch (navigationContext.GetMode())
		{
		default:
			CellNavigator.ReportInvalidMode();
			return;
		case NavigationMode.Left:
			cellStep = -1;
			return;
		case NavigationMode.Right:
			cellStep = 1;
			return;
		}
	}

	protected override bool TryAdvance()
	{
		return cursor.TryMoveCells(cellStep);
	}
}
