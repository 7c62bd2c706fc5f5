/// <summary>
/// Lighting rig presets numbered 0 to 26 in order: twelve legacy variants come first, then fifteen
/// further presets starting with ThreePt at 12.
/// </summary>
internal enum LightRig {
	LegacyFlat1,
	LegacyFlat2,
	LegacyFlat3,
	LegacyFlat4,
	LegacyNormal1,
	LegacyNormal2,
	LegacyNormal3,
	LegacyNormal4,
	LegacyHarsh1,
	LegacyHarsh2,
	LegacyHarsh3,
	LegacyHarsh4,
	ThreePt,
	Balanced,
	Soft,
	Harsh,
	Flood,
	Contrasting,
	Morning,
	Sunrise,
	Sunset,
	Chilly,
	Freezing,
	Flat,
	TwoPt,
	Glow,
	BrightRoom
}
