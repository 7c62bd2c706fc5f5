/// <summary>
/// Flow directions numbered 0 to 5, then VerticalRotatedFarEast at 7, which leaves 6 unnamed.
/// </summary>
internal enum TextFlowDirection {
	Horizontal,
	Vertical,
	LrBt,
	RlTb,
	HorizontalRotatedFarEast,
	VNonV,
	VerticalRotatedFarEast = 7
}
