/*
 * Serves the system-administrator editor for server jobs. Each action builds command arguments
 * from the current session and runs the matching ServerJobEditAdapter method through the adapter
 * proxy, then returns that method's result to the client. Loading an outcome, checking a job
 * command and saving the edited document are separate requests that share no state here. The class
 * attribute limits every action to sessions that pass the "IsSysAdmin" check.
 */
using Autofac;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.DbAdmin.DomainObjects.Adapters;
using Allabex.Utilities;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.DbClient.Interfaces;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.DbAdmin.Dto;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;


namespace Allabex.WebNext.DbAdmin.Controllers
{
	[UserSessionIsAuthorized("IsSysAdmin")]
	public class ServerJobsEditController : BaseController<ServerJobEditAdapter>
	{
		public ServerJobsEditController(IProxy<ServerJobEditAdapter> adapterProxy, ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor) : base(adapterProxy, loggerFactory, userSessionAccessor) { }

		#region | DocumentEdit |

		/// <summary>
		/// Loads the edit outcome for the requested identifier and wraps it with that same
		/// identifier in the anonymous object the editor reads.
		/// </summary>
		public async Task<object> LoadOutcome([FromBody] EditDocRequestDto requestDto, CancellationToken cancellationToken)
		{
			var identifier = requestDto.identifier;
			var loadedOutcome = await AdapterProxy.ExecuteAsync(a => a.LoadOutcomeAsync(CreateCommandArguments(), requestDto.identifier, cancellationToken), cancellationToken);

			return loadedOutcome.CreateAnonymousEditDocOutcome(identifier);
		}

		#endregion

		public async Task<object> CheckCommand([FromBody] ServerJobCommandRequestDto requestDto, CancellationToken cancellationToken)
		{
			// A null or empty command gets an immediate SaveResult with a message, so the adapter
			// is not called.
			if (string.IsNullOrEmpty(requestDto.command))
			{
				return new SaveResult(true, "Отсутствует команда");
			}

			var args = CreateCommandArguments();

			return await AdapterProxy.ExecuteAsync(a => a.CheckCommandAsync(args, requestDto.command, cancellationToken), cancellationToken);
		}

		public async Task<object> Save([FromBody] SaveDocumentRequestDto requestDto, CancellationToken cancellationToken)
		{
			// The outcome is cast directly, so an outcome of another type throws
			// InvalidCastException. A null outcome or null Data throws ArgumentException before
			// any arguments are built or anything is saved.
			if (((RelationalOutcome)requestDto.documentSaveIdentifier.DocumentEditOutcome)?.Data == null)
				throw new System.ArgumentException("Отсутствуют параметры сохранения");


			var args = CreateCommandArguments();
			return await AdapterProxy.ExecuteAsync(a => a.SaveAsync(args, requestDto.documentSaveIdentifier,
				cancellationToken), cancellationToken);
		}
	}
}
