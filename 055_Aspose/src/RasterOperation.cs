/// <summary>
/// Raster operation codes kept as their raw integer values; NoMirrorBitmap and CaptureBlt use only
/// the top two bits, which no other member sets.
/// </summary>
internal enum RasterOperation {
	SrcCopy = 13369376,
	SrcPaint = 15597702,
	SrcAnd = 8913094,
	SrcInvert = 6684742,
	SrcErase = 4457256,
	NotSrcCopy = 3342344,
	NotSrcErase = 1114278,
	MergeCopy = 12583114,
	MergePaint = 12255782,
	PatCopy = 15728673,
	PatPaint = 16452105,
	PatInvert = 5898313,
	DstInvert = 5570569,
	Blackness = 66,
	Whiteness = 16711778,
	NoMirrorBitmap = -2147483648,
	CaptureBlt = 1073741824,
	Dpna = 656169,
	DPa = 10485961
}
