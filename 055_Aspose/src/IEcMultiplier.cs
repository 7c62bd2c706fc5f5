/// <summary>
/// Multiplies an elliptic-curve point by a LargeInteger scalar using supplied precomputation info.
/// </summary>
internal interface IEcMultiplier
{
	EcPoint Multiply(EcPoint point, LargeInteger k, IPrecomputeInfo info);
}
