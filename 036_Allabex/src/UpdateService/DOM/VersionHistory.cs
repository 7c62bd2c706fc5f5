namespace Allabex.UpdateService.DOM
{
	/// <summary>
	/// The history file of a version: its name and its bytes as stored.
	/// </summary>
	public class VersionHistory
	{
		public string FileName { get; set; }

		public byte[] FileContent { get; set; }
	}
}
