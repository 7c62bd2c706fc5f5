/*
 * Options for a row export: table order numbers, file name and extension, full file name, an edit
 * outcome and a language id, all non-null by default.
 */
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.SMU.Dto.Dbf
{
	public class ExportRowsDto
	{
		public int specificationTableOrder { get; set; }
		public int dataTableOrder { get; set; }
		public string fileName { get; set; } = "";
		public string fileExt { get; set; } = "";
		public string fileNameFull { get; set; } = "";
		public DocumentEditOutcome outcome { get; set; } = new DocumentEditOutcome();
		public string langId { get; set; } = "";
	}
}
