/*
 * Request body for GetRosreestrRequestData: the single link whose answer is read.
 */
using System;
using Allabex.WebNext.SMU.Dto.Dialog;


namespace Allabex.WebNext.SMU.Dto.Egrp
{
	[Serializable]
	public class GetRosreestrRequestDataDto
	{
		public int link { get; set; }
	}
}
