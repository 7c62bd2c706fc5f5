/*
 * File name and path for a delete request; both default to empty strings.
 */
namespace Allabex.WebNext.SMU.Dto.File
{
	public class FileDeleteDto
	{
		public string fileName { get; set; } = "";
		public string path { get; set; } = "";
	}
}
