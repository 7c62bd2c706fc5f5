/*
 * Request body holding links as strings, unlike the integer links in the Egrp bodies.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.SMU.Dto.Kpt
{
	public class LoadObjectsDto
	{
		public List<string> links { get; set; } = new List<string>();
	}
}
