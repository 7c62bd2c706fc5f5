/// <summary>
/// Three link states numbered 0 to 2; None at 0 is the unset value.
/// </summary>
internal enum WebExtensionLink {
	None,
	CreatedByWebExtension,
	LinkedToWebExtension
}
