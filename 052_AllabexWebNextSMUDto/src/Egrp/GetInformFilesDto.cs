/*
 * Request body for GetInformFiles: one request XML is written for each link.
 */
using System.Collections.Generic;
using System;

namespace Allabex.WebNext.SMU.Dto.Egrp
{

	[Serializable]
	public class GetInformFilesDto
	{
		public List<int> links { get; set; } = new List<int>();

	}
}
