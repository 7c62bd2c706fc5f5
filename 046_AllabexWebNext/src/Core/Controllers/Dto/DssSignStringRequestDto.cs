/*
 * Adds two string properties, data and algOid, to the members inherited from DssSignRequestDto.
 */
using Allabex.WebNext.Crypto.Controllers.Dto;

namespace Allabex.WebNext.Core.Controllers.Dto {

	public class DssSignStringRequestDto : DssSignRequestDto {

		public string data { get; set; }

		public string algOid { get; set; }

	}

}
