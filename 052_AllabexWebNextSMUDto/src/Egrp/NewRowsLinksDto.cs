/*
 * Request body for GetNewRowsLinks: the links, passed whole inside the command arguments.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.SMU.Dto.Egrp
{
	public class NewRowsLinksDto
	{
		public List<int> links { get; set; } = new List<int>();
	}
}
