/*
 * File name and path for a download request; both default to empty strings.
 */
namespace Allabex.WebNext.SMU.Dto.File
{
	public class FileDownloadDto
	{
		public string fileName { get; set; } = "";
		public string path { get; set; } = "";
	}
}
