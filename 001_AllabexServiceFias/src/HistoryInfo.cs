namespace Allabex.ServiceFias
{
	/// <summary>
	/// VersionID of 0 means no version has been loaded.
	/// </summary>
	public class HistoryInfo
	{
		/// <summary>
		/// номер последней загруженной версии
		/// </summary>
		public int VersionID
		{
			get;
			set;
		}

		/// <summary>
		/// Описание последней загруженной версии
		/// </summary>
		public string TextVersion
		{
			get;
			set;
		}
	}
}
