/// <summary>
/// Script kinds where Undefined is -1, so an unset value reads as SubscriptSuperscript.
/// </summary>
internal enum ScriptKind {
	Undefined = -1,
	SubscriptSuperscript,
	UnderOver
}
