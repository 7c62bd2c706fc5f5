using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.IdentityModel;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.List;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers;

/// <summary>
/// Контроллер для работы со списочными словарями, через реализацию BPMS.
/// Может работать в режиме создания списочных словарей БД
/// </summary>
public class BPMSDictionaryController : ListDictController
  {
    /// <summary>
    /// Контроллер для работы со списочными словарями, через реализацию BPMS.
    /// Может работать в режиме создания списочных словарей БД
    /// </summary>
    /// <param name="listProvider"></param>
    /// <param name="userSessionAccessor"></param>
    /// <param name="loggerFactory"></param>
    /// <param name="getDictionaryFromServiceModelProvider"></param>
    public BPMSDictionaryController(
      ListProvider<DictionaryAdapter, DictionaryIdentifier, DocumentListOutcome> listProvider,
      IUserSessionAccessor userSessionAccessor,
      ILoggerFactory loggerFactory,
      ModelProvider<GetDictionaryFromServiceModel> getDictionaryFromServiceModelProvider) : base(listProvider,
                                                                                                 userSessionAccessor,
                                                                                                 loggerFactory,
                                                                                                 getDictionaryFromServiceModelProvider)
    {
    }

    /// <summary>
    /// Инициализация списочных словарей
    /// </summary>
    /// <param name="requestDto"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [HttpPost]
		public async Task < ActionResult < ListResult >> Init([FromBody] ListDictInitRequestDto requestDto, CancellationToken cancellationToken = default)
		{
			// Model validation comes first so a malformed body never reaches the list provider and
			// gets a ModelStateError answer instead.
			if (!ModelState.IsValid)
				return ModelStateError();

			// The body comes from JSON and the token defaults to none, so the call may still run
			// if the host gives no cancellation; the work is shared with other dictionary
			// controllers.
			var result = await InitDictInner(requestDto, cancellationToken);
			return result;
		}
	}
