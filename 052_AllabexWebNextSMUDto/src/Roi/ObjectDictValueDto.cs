/*
 * Serializable value record with an integer link, a row GUID, and parameter code, code and name
 * strings, each defaulting to empty.
 */
namespace Allabex.WebNext.SMU.Dto.Roi;

[Serializable]
public class ObjectDictValueDto
{
	public int Link { get; set; }
	public Guid RowId { get; set; }
	public string ParamCode { get; set; } = "";
	public string Code { get; set; } = "";
	public string Name { get; set; } = "";
}
