/// <summary>
/// Color modifier kinds numbered from 0 in declaration order, so an unset value reads as Alpha, and
/// ComplexColorModifier comes last at 28.
/// </summary>
internal enum ColorTransform {
	Alpha,
	AlphaModulation,
	AlphaOffset,
	Blue,
	BlueModulation,
	BlueOffset,
	Complement,
	Gamma,
	Gray,
	Green,
	GreenModulation,
	GreenOffset,
	Hue,
	HueModulation,
	HueOffset,
	Inverse,
	InverseGamma,
	Luminance,
	LuminanceModulation,
	LuminanceOffset,
	Red,
	RedModulation,
	RedOffset,
	Saturation,
	SaturationModulation,
	SaturationOffset,
	Shade,
	Tint,
	ComplexColorModifier
}
