/*
 * Exposes two actions that hand the request's identifier to DictionaryKBKAdapter, one loading its
 * outcome and one loading its sums. Each builds fresh command arguments and runs the adapter call
 * through DomainProxy with the request's cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
	public class KBKController : BaseController<KBKController, DictionaryKBKAdapter>
	{
		public KBKController(
			DictionaryKBKAdapter outcomeAdapter,
			ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor) : base(outcomeAdapter, loggerFactory, userSessionAccessor)
		{
		}

		public async Task<Object> GetOpenData(
			[FromBody] KBKRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			var arguments = this.CreateCommandArguments();

			return await DomainProxy.ExecuteAsync(() => OutcomeAdapter.LoadOutcomeAsync(arguments, requestDto.identifier, cancellationToken),
				cancellationToken);
		}

		/// <summary>
		/// Follows the same flow as GetOpenData but calls LoadSumsAsync, returning the adapter's
		/// result unchanged as object.
		/// </summary>
		public async Task<Object> DocBRLBOSums(
			[FromBody] KBKRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			var arguments = this.CreateCommandArguments();

			return await DomainProxy.ExecuteAsync(() => OutcomeAdapter.LoadSumsAsync(arguments, requestDto.identifier, cancellationToken),
				cancellationToken);
		}
	}
}
