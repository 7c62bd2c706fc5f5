/*
 * Request body for SendInformFiles: links and pack file names paired by index, so the two counts
 * must match.
 */
using System.Collections.Generic;
using System;

namespace Allabex.WebNext.SMU.Dto.Egrp
{

	[Serializable]
	public class SendInformFilesDto
	{
		public List<int> links { get; set; } = new List<int>();
		public List<string> packNames { get; set; } = new List<string>();
	}
}
