namespace Allabex.SMU.DomainObjects.WS
{
	#region Using Directives

	#endregion

	/// <summary> Тип файла сессии </summary>
	public enum SessionFileType
	{
		/// <summary>
		/// Explicit values; keep them stable.
		/// </summary>
		Text = 0,

		Bin = 1
	}
}
