/// <summary>
/// Holds a running remaining width, column counts, auto minimum and maximum totals, and three
/// flags; Reset zeroes all the numbers, sets IsPreferred and IsAutoFit to true and sets IsFinal to
/// false.
/// </summary>
internal sealed class LayoutState2
{
	internal int RemainingWidth;

	internal int AutoCount;

	internal int PercentCount;

	internal int FixedCount;

	internal int AutoMinTotal;

	internal int AutoMaxTotal;

	internal bool IsAutoFit;

	internal bool IsPreferred;

	internal bool IsFinal;

	internal void Reset()
	{
		this.RemainingWidth = (this.AutoCount = (this.PercentCount = (this.FixedCount = (this.AutoMinTotal = (this.AutoMaxTotal = 0)))));
		this.IsPreferred = (this.IsAutoFit = true);
		this.IsFinal = false;
	}
}
