/// <summary>
/// Twelve surface textures numbered 0 to 11; unset values read as RelaxedInset.
/// </summary>
internal enum SurfaceTexture {
	RelaxedInset,
	Circle,
	Slope,
	Cross,
	Angle,
	SoftRound,
	Convex,
	CoolSlant,
	Divot,
	Riblet,
	HardEdge,
	ArtDeco
}
