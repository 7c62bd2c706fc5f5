using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.IdentityModel;
using Allabex.WebNext.Core.Controllers.BPMS;
using Allabex.WebNext.Core.List;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers;

/// <summary>
/// Контроллер для работы со списочными словарями, через реализацию BPMS. Отличается от BPMSDicionaryController тем, что используется для редактируемых системных полей.
/// Может работать в режиме создания списочных словарей БД
/// </summary>

public class BPMSDictController : ListDictController
  {
    /// <summary>
    /// Контроллер для работы со списочными словарями, через реализацию BPMS. Отличается от BPMSDicionaryController тем, что используется для редактируемых системных полей.
    /// Может работать в режиме создания списочных словарей БД
    /// </summary>
    /// <param name="listProvider"></param>
    /// <param name="userSessionAccessor"></param>
    /// <param name="loggerFactory"></param>
    /// <param name="getDictionaryFromServiceModelProvider"></param>
    public BPMSDictController(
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
    ///   Инициализация списочных словарей
    /// </summary>
    /// <param name="requestDto"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [HttpPost("Init")]
    public async Task < ActionResult < ListResult >> Init(ListBpmsDictRequestDto requestDto, CancellationToken cancellationToken)
    {
      // Invalid binding is returned through ModelStateError before anything reaches the engine, so
      // InitDictInner can assume the request is well formed.
      if (!ModelState.IsValid)
        return ModelStateError();

      if (requestDto.identifier.BpmsEngine != BpmsEngine.System)
      {
      }

      // Every engine value, System or not, ends up in the same shared initialisation in
      // ListDictController; this endpoint differs from the generic dictionary controller only by
      // its "Init" route and its request type.
      var result = await InitDictInner(requestDto, cancellationToken);
      // The ListResult from the base class is passed back unchanged, including any error it
      // carries.
      return result;
    }
  }
