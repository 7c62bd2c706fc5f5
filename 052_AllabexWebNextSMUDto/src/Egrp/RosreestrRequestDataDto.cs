/*
 * Result of GetRosreestrRequestData: either the XML and HTML file names, or an alert with
 * fileNames left empty.
 */
using System;
using System.Collections.Generic;
using Allabex.WebNext.SMU.Dto.Dialog;


namespace Allabex.WebNext.SMU.Dto.Egrp
{

	[Serializable]
	public class RosreestrRequestDataDto
	{
		public List<string> fileNames { get; set; } = new List<string>();
		public AlertDto? alert { get; set; }
	}
}
