namespace Allabex.Core.MonoControls.SplitContainer
{
	/// <summary>
	/// Identifies the panel that does not move when a split container is resized.
	/// </summary>
	public enum FixedPanel
	{
		/// <summary>
		/// Both Panel1 and Panel2 are fixed.
		/// </summary>
		None = 0,

		/// <summary>
		/// Panel1 is fixed.
		/// </summary>
		Panel1 = 1,

		/// <summary>
		/// Panel2 is fixed.
		/// </summary>
		Panel2 = 2,
	}
}
