/*
 * Request payload carrying uid, an optional linkVar, a fromMaket flag and the list of
 * ToolbarAccessSaveDto items.
 */
using System.Collections.Generic;
using Allabex.WebNext.Core.Dto;

namespace Allabex.WebNext.Core
{
	public class ToolbarAccessSaveRequestDto
	{
		public int uid { get; set; }
		public int? linkVar { get; set; }
		public bool fromMaket { get; set; }
		public List<ToolbarAccessSaveDto> data { get; set; }
	}
}
