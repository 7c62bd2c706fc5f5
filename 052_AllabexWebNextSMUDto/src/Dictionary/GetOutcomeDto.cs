/*
 * Request body that pairs a dictionary identifier, new by default, with an optional filter string.
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;


namespace Allabex.WebNext.SMU.Dto.Dictionary
{
	public class GetOutcomeDto
	{
		public DictionaryIdentifier identifier { get; set; } = new DictionaryIdentifier();
		public string? filter { get; set; }
	}
}
