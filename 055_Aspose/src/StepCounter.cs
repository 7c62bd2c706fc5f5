/// <summary>
/// Counts steps from 0, or from the boundary when startAtBoundary is set (1 going forward, -1 going
/// backward). Increment returns true when the count lands on 1 going forward or 0 going backward.
/// Decrement returns true when it lands on 0 going forward or -1 going backward. For example, a
/// forward counter starting at 0 returns true on its first Increment, and IsAtBoundary then holds.
/// </summary>
internal sealed class StepCounter
{
	private readonly bool isForward;

	private int count;

	internal StepCounter(bool forward, bool startAtBoundary)
	{
		isForward = forward;
		count = (startAtBoundary ? GetBoundary() : 0);
	}

	internal bool Increment()
	{
		int num = isForward ? 1 : 0;
		int num2;
		count = (num2 = count + 1);
		return num2 == num;
	}

	internal bool Decrement()
	{
		int num = isForward ? 0 : (-1);
		int num2;
		count = (num2 = count - 1);
		return num2 == num;
	}

	internal bool IsAtBoundary()
	{
		return count == GetBoundary();
	}

	private int GetBoundary()
	{
		if (!isForward)
		{
			return -1;
		}
		return 1;
	}
}
