/// <summary>
/// Connector segment kinds start at 1, so a zero default matches no named member.
/// </summary>
internal enum ConnectorSegments {
	RightAngle = 1,
	OneSegment,
	TwoSegment,
	ThreeSegment
}
