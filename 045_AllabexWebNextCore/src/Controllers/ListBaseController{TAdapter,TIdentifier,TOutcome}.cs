using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.List;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер для работы с типовыми списками: open a list into its cache, read it page by page,
    /// sort it, read records by links or ids, close it.
    /// </summary>
    public abstract class ListBaseController<TAdapter, TIdentifier, TOutcome> : BaseController
        where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
        where TIdentifier : DocumentListIdentifier
        where TOutcome : DocumentListOutcome, new()
    {
        /// <summary>
        /// Объект список
        /// </summary>
        protected readonly ListProvider<TAdapter, TIdentifier, TOutcome> ListProvider;

        protected ListBaseController(ListProvider<TAdapter, TIdentifier, TOutcome> listProvider, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
            : base(loggerFactory, userSessionAccessor)
        {
            ListProvider = listProvider;
        }

        /// <summary>
        /// Инициализация списка: loads it into the cache and gives its key and counts.
        /// </summary>
        public async Task<ActionResult<ListResult>> Init([FromBody] ListInitRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            return await InitListInner(requestDto, cancellationToken);
        }

        /// <summary>
        /// The request's identifier (bound as a DocumentListIdentifier) is taken as the list's kind of identifier;
        /// the rows checked on the client are marked in the list.
        /// </summary>
        public async Task<ActionResult<ListResult>> InitListInner(ListInitRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (requestDto.identifier is null)
            {
                return BadRequest("Identifier is not " + typeof(TIdentifier).Name);
            }

            var identifier = requestDto.identifier as TIdentifier ?? Newtonsoft.Json.Linq.JObject.FromObject(requestDto.identifier).ToObject<TIdentifier>();

            return await ListProvider.Init(identifier, requestDto.clientListId, null, requestDto.checkedOnClient, null, null, null, requestDto.sort, cancellationToken);
        }

        /// <summary>
        /// Страница данных списка.
        /// </summary>
        public async Task<DocumentListLoadResultDto> Load([FromBody] ListLoadRequestDto requestDto, CancellationToken cancellationToken)
        {
            try
            {
                // The client's start is counted from 0, the cache's from 1.
                return await ListProvider.Load(UserSession.ClientId, requestDto.cache, requestDto.start + 1, requestDto.limit, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                return new DocumentListLoadResultDto { success = false };
            }
#pragma warning disable CA1031
            catch (Exception e)
            {
                return new DocumentListLoadResultDto
                {
                    success = false,
                    errorInfo = await CreateAndLogError(e, "Ошибка выполнения операции", string.Empty)
                };
            }
#pragma warning restore CA1031
        }

        /// <summary>
        /// Сортировка данных
        /// </summary>
        public async Task<DocumentListSortResultDto> Sort([FromBody] ListSortRequestDto requestDto, CancellationToken cancellationToken)
        {
            return await ListProvider.Sort(requestDto.cache, requestDto.sorters, cancellationToken);
        }

        /// <summary>
        /// Закрытие списка: drops its state and cache.
        /// </summary>
        public async Task<object> Clean([FromBody] ListCacheRequestDto requestDto)
        {
            return await ListProvider.Clean(requestDto.cache);
        }

        /// <summary>
        /// Получение данных по cache и links
        /// </summary>
        public async Task<ActionResult<DataTable>> GetDataByLinks([FromBody] ListLinksColumnsRequestDto requestDto, CancellationToken cancellationToken)
        {
            var result = await ListProvider.GetDataByLinks(requestDto.cache, requestDto.links, requestDto.columns, cancellationToken);
            return result.Data.Tables[0];
        }

        /// <summary>
        /// Получение данных для записей списка по массиву id
        /// </summary>
        public async Task<DataTable> GetDataByIds([FromBody] ListIdsLongDto requestDto, CancellationToken cancellationToken)
        {
            var result = await ListProvider.GetDataByIDs(requestDto.cache, requestDto.recIds, requestDto.columns, false, cancellationToken);
            return result.Data.Tables[0];
        }

        /// <summary>
        /// Получение ID записи в списке
        /// </summary>
        public async Task<long> GetRecordId([FromBody] ListGetRecIdRequestDto requestDto, CancellationToken cancellationToken)
        {
            await ListProvider.SetSessionData(requestDto.cache, false);
            return await ListProvider.GetRecordId(requestDto.ccValue, requestDto.ccuValue, cancellationToken);
        }

        /// <summary>
        /// Opens the list and gives all its rows at once.
        /// </summary>
        public async Task<IOutcome> LoadList([FromBody] ListInitRequestDto requestDto, CancellationToken cancellationToken)
        {
            var initResult = (await InitListInner(requestDto, cancellationToken)).Value;
            if (string.IsNullOrEmpty(initResult?.idCache))
            {
                return new RelationalOutcome();
            }

            return await ListProvider.GetData(initResult.idCache, 0, -1, cancellationToken);
        }
    }
}
