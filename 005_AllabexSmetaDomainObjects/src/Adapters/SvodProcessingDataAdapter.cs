/*
 * Implements the RelationalOutcome loading contract in name only: LoadOutcome throws
 * NotSupportedException on every call, whatever arguments it is given.
 */
using System;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Data;

namespace Allabex.Smeta.DomainObjects.Adapters
{
	//Промежуточный Адаптер
	public class SvodProcessingDataAdapter : ILoadingAdapter<RelationalOutcome>
	{
		public RelationalOutcome LoadOutcome(CommandArguments arguments, Core.Identifiers.IOutcomeIdentifier identifier)
		{
			throw new NotSupportedException();
		}
	}
}
