/*
 * Tracks a page transform as two parts. The base matrix comes from a unit scale, and the user
 * matrix is built up by ComposeMatrix. CombinedMatrix joins them on demand and caches the result.
 * Every mutator clears that cache and then calls method_0.
 */
using System.Drawing.Drawing2D;
using System;

internal sealed class TransformState : TransformBase
{
	// Fields
	private readonly PageHost pageHost;

	/// <summary>
	/// The cache is null after any change and is rebuilt on the next CombinedMatrix call.
	/// </summary>
	private ClipRegion combinedMatrix;

	private ClipRegion baseMatrix = new ClipRegion();

	private ClipRegion userMatrix = new ClipRegion();

	private float scale = 1f;

	// Constructors
	public TransformState(PageHost host)
	{
		this.pageHost = host;
	}

	// Methods
	public TransformSnapshot Capture()
	{
		return new TransformSnapshot(this.baseMatrix.method_27(), this.userMatrix.method_27());
	}

	public void Restore(TransformSnapshot snapshot)
	{
		this.baseMatrix = snapshot.GetBaseMatrix().method_27();
		this.userMatrix = snapshot.GetUserMatrix().method_27();
		this.combinedMatrix = null;
		this.method_0();
	}

	public void ComposeMatrix(ClipRegion matrix, ClipMode mode)
	{
		// An unknown mode throws before the matrices or the cache are touched.
		ClipMode @enum = mode;
		switch (@enum)
		{
		default:
			throw new ArgumentOutOfRangeException("mode");
		case ClipMode.Identity:
			this.userMatrix = new ClipRegion();
			break;
		case ClipMode.LeftMultiply:
			// Prepend applies the new matrix before the existing user transform, and Append
			// applies it after.
			this.userMatrix.method_14(matrix, MatrixOrder.Prepend);
			break;
		case ClipMode.RightMultiply:
			this.userMatrix.method_14(matrix, MatrixOrder.Append);
			break;
		case ClipMode.Set:
			// Set keeps the caller's ClipRegion reference itself, so the two share one object.
			this.userMatrix = matrix;
			break;
		}
		this.combinedMatrix = null;
		this.method_0();
	}

	public void SetScale(ScaleUnit unit, double value)
	{
		this.baseMatrix = new ClipRegion();
		// The value is converted for the given unit by the page host, and the result is used for
		// both axes and remembered for GetScale.
		float num = (float)this.pageHost.method_14().method_1(value, unit);
		this.baseMatrix.method_11(num, num);
		this.scale = num;
		this.combinedMatrix = null;
		this.method_0();
	}

	public override ClipRegion CombinedMatrix()
	{
		if (this.combinedMatrix == null)
		{
			// The user matrix comes first and the base matrix is appended, so the user transform
			// is applied before the unit scale.
			this.combinedMatrix = this.userMatrix.method_27();
			this.combinedMatrix.method_14(this.baseMatrix, MatrixOrder.Append);
		}
		return this.combinedMatrix;
	}

	public float GetScale()
	{
		return this.scale;
	}
}
