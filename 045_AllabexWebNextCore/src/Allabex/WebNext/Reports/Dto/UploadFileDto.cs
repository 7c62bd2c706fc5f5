/*
 * Describes one uploaded file as JSON, with its name, path, byte size and error text.
 */
using System.IO;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
	public class UploadFileDto
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("path")]
		public string Path { get; set; }


		[JsonProperty("size")]
		public long Size { get; set; }

		[JsonProperty("error")]
		public string Error { get; set; }

		[JsonProperty("success")]
		public bool Success
		{
			// Success is derived rather than stored: it is true exactly when Error is null or
			// empty.
			get => string.IsNullOrEmpty(Error);
		}

		public UploadFileDto()
		{

		}

		public UploadFileDto(FileInfo fileInfo)
		{
			Name = fileInfo.Name;
			Size = fileInfo.Length;
		}
	}
}
