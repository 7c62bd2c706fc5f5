namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// What moved a scroll bar.
	/// </summary>
	public enum MonoScrollEventType
	{
		SmallDecrement,
		SmallIncrement,
		LargeDecrement,
		LargeIncrement,
		ThumbPosition,
		ThumbTrack,
		First,
		Last,
		EndScroll,
	}
}
