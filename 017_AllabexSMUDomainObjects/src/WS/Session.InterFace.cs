namespace Allabex.SMU.DomainObjects.WS
{
	#region using directives

	#endregion

	/// <summary>
	/// Тип логируемых событий
	/// </summary>
	public enum SessionLogType
	{
		/// <summary>
		/// Values are implicit from zero, so reordering changes their numbers.
		/// </summary>
		Info,
		Error,
		NewLine
	}
}
