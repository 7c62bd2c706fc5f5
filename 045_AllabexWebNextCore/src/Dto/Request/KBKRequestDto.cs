/*
 * Request body that carries one DictionaryKBKIdentifier and nothing else.
 */
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Core.Dto.Request
{
	public class KBKRequestDto
	{

		public DictionaryKBKIdentifier identifier { get; set; }
	}
}
