/*
 * Request body for GetRosreestrStatusRequest: the links whose request status is polled.
 */
using System;
using System.Collections.Generic;


namespace Allabex.WebNext.SMU.Dto.Egrp
{

	[Serializable]
	public class RosreestrStatusRequestDto
	{
		public List<int> links { get; set; } = new List<int>();
	}
}
