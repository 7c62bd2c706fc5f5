using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.BPMS;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.IdentityModel;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.List;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers;

/// <summary>
/// Контроллер для работы со списками, через реализацию BPMS
/// </summary>
public class BPMSListController : ListBaseController < BPMSDocumentListAdapter,
  DocumentListIdentifier,
  DocumentListOutcome >
  {
    /// <summary>
    /// Контроллер для работы со списками, через реализацию BPMS
    /// </summary>
    /// <param name="listProvider"></param>
    /// <param name="userSessionAccessor"></param>
    /// <param name="loggerFactory"></param>
    public BPMSListController(
      ListProvider<BPMSDocumentListAdapter,
        DocumentListIdentifier,
        DocumentListOutcome> listProvider,
      IUserSessionAccessor userSessionAccessor, 
      ILoggerFactory loggerFactory) : base(listProvider,
                                  loggerFactory,
                                  userSessionAccessor)
    {
    }

    /// <summary>
    /// Обновление записей в списке
    /// </summary>
    /// <param name="requestDto"></param>
    /// <param name="cancelToken"></param>
    /// <returns></returns>
    [HttpPost("~/[controller]/[action]")]
		public async Task < object > Refresh([FromBody] ListRefreshRequestDto requestDto, CancellationToken cancelToken)
		{
			// Invalid start or limit values are turned away here; RefreshRecords receives them
			// only after binding succeeded.
			if (!ModelState.IsValid)
				return ModelStateError();
			// Records are refreshed in the window given by start and limit, within the list named
			// by identifier and using the cached state the client sends back; cancelling the
			// request stops the provider.
			return await ListProvider.RefreshRecords(requestDto.cache, requestDto.identifier, requestDto.start,
																							 requestDto.limit, cancelToken);
		}

		/// <summary>
		/// Инициализация списка
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		[HttpPost("~/[controller]/[action]")]
		public async Task < object > Init([FromBody] ListInitRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
				return ModelStateError();
			// Initialisation is delegated to the base class so lists and dictionaries build their
			// first result the same way.
			return await InitListInner(requestDto, cancellationToken);
		}
	}
