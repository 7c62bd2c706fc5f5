/*
 * Upload request carrying a file name, target path and data as text; all three default to empty
 * strings.
 */
namespace Allabex.WebNext.SMU.Dto.File
{
	public class FileUploadDto
	{
		public string fileName { get; set; } = "";
		public string path { get; set; } = "";
		public string data { get; set; } = "";
	}
}
