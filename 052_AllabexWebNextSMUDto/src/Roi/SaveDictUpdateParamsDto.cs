/*
 * Wraps a System.Data DataSet, starting with a new empty one.
 */
using System.Data;

namespace Allabex.WebNext.SMU.Dto.Roi;

public class SaveDictUpdateParamsDto
{
	public DataSet dataSet { get; set; } = new();
}
