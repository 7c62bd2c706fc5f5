/*
 * Pack request: a name, the files to include, an optional path and a deleteOrigins flag. files
 * defaults to an empty list.
 */
using System;
using System.Collections.Generic;


namespace Allabex.WebNext.SMU.Dto.File
{

	[Serializable]
	public class PackDto
	{
		public string name { get; set; } = "";
		public List<string> files { get; set; } = new List<string>();
		public string? path { get; set; }
		public bool deleteOrigins { get; set; }
	}
}
