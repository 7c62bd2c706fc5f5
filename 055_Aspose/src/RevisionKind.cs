/// <summary>
/// Seven revision kinds numbered 0 to 6; unset values read as None.
/// </summary>
internal enum RevisionKind {
	None,
	Normal,
	AddBefore,
	ChangeBefore,
	DeleteBefore,
	ChangeAfter,
	DeleteAndChange
}
