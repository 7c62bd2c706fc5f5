/// <summary>
/// Three license states numbered 0 to 2; unset values read as NoVenture.
/// </summary>
internal enum LicenseState {
	NoVenture,
	Evaluation,
	Licensed
}
