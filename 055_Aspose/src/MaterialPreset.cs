/// <summary>
/// Fifteen material presets numbered 0 to 14; the four legacy ones come first.
/// </summary>
internal enum MaterialPreset {
	LegacyMatte,
	LegacyPlastic,
	LegacyMetal,
	LegacyWireframe,
	Matte,
	Plastic,
	Metal,
	WarmMatte,
	TranslucentPowder,
	Powder,
	DarkEdge,
	SoftEdge,
	Clear,
	Flat,
	SoftMetal
}
