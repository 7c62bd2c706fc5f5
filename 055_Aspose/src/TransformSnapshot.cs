/// <summary>
/// Holds a base matrix and a user matrix in read-only fields. TransformState.Capture creates it,
/// and Restore reads both matrices back.
/// </summary>
internal sealed class TransformSnapshot
{
	// Fields
	private readonly ClipRegion baseMatrix;

	private readonly ClipRegion userMatrix;

	// Constructors
	public TransformSnapshot(ClipRegion baseMatrix, ClipRegion userMatrix)
	{
		this.baseMatrix = baseMatrix;
		this.userMatrix = userMatrix;
	}

	// Methods
	public ClipRegion GetBaseMatrix()
	{
		return this.baseMatrix;
	}

	public ClipRegion GetUserMatrix()
	{
		return this.userMatrix;
	}
}
