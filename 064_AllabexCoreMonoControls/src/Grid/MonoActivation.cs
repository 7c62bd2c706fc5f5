namespace Allabex.Core.MonoControls.Grid
{
	/// <summary>
	/// Explicit values make AllowEdit, which is 0, the default activation.
	/// </summary>
	public enum MonoActivation
	{
		AllowEdit = 0,
		NoEdit = 1,
		ActivateOnly,
		Disabled,
		/// <summary>The cell is selected but not edited (the same as <see cref="NoEdit"/>).</summary>
		NoEditableCellSelect = NoEdit,
		/// <summary>Editing is allowed (the same as <see cref="AllowEdit"/>).</summary>
		Allow = AllowEdit,
		/// <summary>Editing is allowed (the same as <see cref="AllowEdit"/>).</summary>
		Enabled = AllowEdit,
		/// <summary>Editing is denied (the same as <see cref="NoEdit"/>).</summary>
		Deny = NoEdit
	}
}
