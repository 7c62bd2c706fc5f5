using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DataAccess;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Webservice.Client.LongCommands;
using Allabex.WebNext.Core.Constants;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.List;
using Allabex.WebNext.Core.Models.List;
using Allabex.WebNext.Core.Providers;
using Allabex.WebNext.Core.Session;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using static Allabex.WebNext.Core.Dto.Request.ListFilterRequestDto;

namespace Allabex.WebNext.Core.Controllers
{
	/// <summary>
    /// Контроллер для работы с типовыми списками
    /// </summary>
    public abstract class ListBaseController<T> : BaseController<ListBaseController<T>> where T : DocumentListAdapter
	{
        /// <summary>
		/// Объект список
		/// </summary>
		protected readonly ListProvider<T> ListProvider;

		protected ListBaseController
		(
			ListProvider<T>            listProvider, ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor
		) : base(loggerFactory, userSessionAccessor)
		{
			ListProvider = listProvider;
		}
		



        /// <summary>
        /// Метод обновляет записи в буфере
        /// </summary>
		/// <param name="requestDto"> Обновление записей буффера </param>
		/// <param name="cancelToken">Токен отмены</param>
		public async Task<ActionResult<DocumentListRefreshDto>>
			Refresh([FromBody] ListRefreshRequestDto requestDto, CancellationToken cancelToken)
        {
			var result = await ListProvider
                .RefreshRecords(requestDto.cache, requestDto.identifier, requestDto.start, requestDto.limit, cancelToken);
            return ActionResult(result);
		}

		/// <summary>
		/// Инициализация списка; формирование схемы.
		/// </summary>
		/// <param name="requestDto"> Параметры инициализации списка </param>
		/// <param name="cancellationToken"> Токен отмены </param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<ActionResult<ListResult>> Init([FromBody] ListInitRequestDto requestDto, CancellationToken cancellationToken)
        {
            return await InitListInner(requestDto, cancellationToken);
        }

        /// <summary>
        /// Public so LoadListInner can start a list session the same way Init does. It registers
        /// ProgressMessage to report loading progress.
        /// </summary>
        public async Task<ListResult> InitListInner(ListInitRequestDto requestDto, CancellationToken cancellationToken)
        {
			return await ListProvider
				.Init
				(
					requestDto.identifier, requestDto.clientListId, requestDto.addInitParams, requestDto.checkedOnClient, requestDto.rou, requestDto.filters,
					requestDto.filtersUnion, requestDto.sort, cancellationToken, ProgressMessage, true
				);
        }

        /// <summary>
        /// Has the event-handler signature so it can be passed to Init as the progress callback.
        /// Being async void, the caller can neither await it nor observe its exceptions, so a
        /// progress message that cannot be sent is dropped here and the list goes on loading.
        /// </summary>
        protected async void ProgressMessage(object sender, LoadingProgressEventArgs e)
        {
            try
            {
                var client = SignalRHub.GetTypedClientProxy(ClientId);
                // A connected SignalR client gets only the row count. Without one, the full event args
                // go to TaskClient under the same client and request ids.
                if (client != null)
                {
                    await client.ProgressMessage(RequestId, null, null, "",e.RowsCount);
                    
                }
                else
                {
                    await TaskClient.OnProgress(ClientId, RequestId, e);
                }
            }
#pragma warning disable CA1031
            catch (Exception)
            {
            }
#pragma warning restore CA1031
			
        }

		/// <summary>
		/// Загрузка данных в persistent
		/// </summary>
		/// <param name="requestDto"> Параметры для загрузки записей </param>
		/// <param name="cancellationToken"></param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<DocumentListLoadResultDto> Load([FromBody] ListLoadRequestDto requestDto, CancellationToken cancellationToken)
        {
			try
			{
				// The client's start is shifted by one here, so start 0 reaches the provider as 1.
				// Refresh and LoadNoCache pass start unchanged.
				var result = await ListProvider
					.Load(ClientId, requestDto.cache, requestDto.start + 1, requestDto.limit, requestDto.checkedSumm, cancellationToken);

				return result;
			}
			catch (OperationCanceledException)
			{
				return new DocumentListLoadResultDto
				{
					success = false,
				};
			}
#pragma warning disable CA1031
            catch (Exception e)
			{
				var result = new DocumentListLoadResultDto
				{
					success = false,
					errorInfo = await CreateAndLogError(e, "Ошибка выполнения операции", string.Empty),
				};

				return result;
			}
#pragma warning restore CA1031
        }

        /// <summary>
        /// Получить статус загрузки данных колонки из NoCache-связки
        /// </summary>
        /// <param name="requestDto"></param>
        /// <returns></returns>
        public async Task<bool> GetNoCacheColumnsLoadingState([FromBody] ListNoCacheColumnsRequestDto requestDto)
        {
            return await ListProvider
                .GetNoCacheColumnsLoadingState(ClientId, requestDto.clientListId);
        }



        /// <summary>
        /// Загрузка данных для NoCache контрола
        /// </summary>
        /// <param name="requestDto"></param>
        /// <param name="cancellationToken"></param>
        /// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
        public async Task<List<Dictionary<string, object>>> LoadNoCache([FromBody] ListLoadRequestDto requestDto, CancellationToken cancellationToken)
		{
			var result = await ListProvider
				.LoadNoCache(requestDto.cache, requestDto.start, requestDto.limit, requestDto.columns, cancellationToken);

			return result;
		}

        /// <summary>
        /// Сортировка данных
        /// </summary>
        /// <param name="requestDto"></param>
        /// <param name="cancellationToken"></param>
        /// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
        public async Task<DocumentListSortResultDto> Sort([FromBody] ListSortRequestDto requestDto, CancellationToken cancellationToken)
		{
			var result = await ListProvider
				.Sort(requestDto.cache, requestDto.sorters, cancellationToken);

			return result;
		}

		/// <summary>
		/// Фильтрация данных     
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<DocumentListFilterResultDto> Filter([FromBody] ListFilterRequestDto requestDto, CancellationToken cancellationToken)
		{
			// Totals are cleared before filtering, so they stay cleared even if Filter then
			// throws.
			await ListProvider.CleanSummary(ClientId,requestDto.cache);
			
			var result = await ListProvider
				.Filter(requestDto.cache, requestDto.filters, requestDto.filtersUnion, cancellationToken);

			return result;
		}

		/// <summary>
		/// Обработка маркеров, для записей списка
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<DocumentListCheckRecordsResultDto> CheckRecords([FromBody] ListCheckRequestDto requestDto, CancellationToken cancellationToken)
		{
			var result = await ListProvider
				.CheckRecords
				(
					requestDto.cache, requestDto.checkedOnClient, requestDto.uncheckedOnClient,
					requestDto.recId                          ?? -1, requestDto.MarkerType, requestDto.checkedSumm ?? default,
					cancellationToken
				);

			return result;
		}

		/// <summary>
		/// Загрузка маркированных записей списка
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<DocumentListLoadResultDto> GetCheckedRecords([FromBody] ListCacheRequestDto requestDto, CancellationToken cancellationToken)
		{
			// A null, empty or whitespace-only cache is rejected before the provider is called.
			if (string.IsNullOrWhiteSpace(requestDto.cache))
			{
				throw new ArgumentNullException(nameof(requestDto.cache));
			}

			// The cast throws InvalidCastException unless the provider returns a
			// RelationalOutcome. Only its first table is used.
			var outcome   = ((RelationalOutcome)await ListProvider.GetCheckRecords(requestDto.cache, cancellationToken)).Data;
			var dataTable = outcome.Tables[0];

			// The row count is passed as the total, so all checked records come back as a single
			// page.
			return ListUtils.GetJsonDataPage2(dataTable, "buffered", dataTable.Rows.Count, new Dictionary<string, object>());
		}

		/// <summary>
		/// Расчет итогов для буффера
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<ActionResult<SchemableRelationalOutcome>> Summator([FromBody] ListSummatorRequestDto requestDto, CancellationToken cancellationToken)
		{
			// Subtotal fields map to true and group fields to false. For example, subTotalFields
			// ["a"] and groupFields ["b"] give {a: true, b: false}. A field repeated within either
			// list makes ToDictionary throw ArgumentException.
			var group = requestDto
				.subTotalFields
				.ToDictionary(groupField => groupField, _ => true);

			group = group.AddRange(requestDto
				.groupFields
				.ToDictionary(groupField => groupField, _ => false));


			var result = await ListProvider
				.Summator(requestDto.cache, group, requestDto.sumFields, cancellationToken);


			return ActionResult(result);
		}

        public async Task<object?> Clean([FromBody] ListCacheRequestDto requestDto)
        {
	        return await ListProvider.Clean(requestDto.cache);
        }

        /// <summary>
        /// Получение данных по cache и links
        /// </summary>
        /// <param name="requestDto"></param>
        /// <param name="cancellationToken"></param>
        /// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
        public async Task<ActionResult<DataTable>> GetDataByLinks([FromBody] ListLinksColumnsRequestDto requestDto, CancellationToken cancellationToken)
		{
			var result = await ListProvider
				.GetDataByLinks(requestDto.cache, requestDto.links, requestDto.columns, cancellationToken);

			// Only the first table of the outcome is returned.
			return ActionResult(result.Data.Tables[0]);
		}

		/// <summary>
		/// Получение данных для записи списка по id
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<ActionResult<string[]>> GetDataById([FromBody] ListIdStringDto requestDto, CancellationToken cancellationToken)
		{
			// recId arrives as text. Null, empty, non-numeric or out-of-range values fail the
			// parse and produce a 400 response.
			if (long.TryParse(requestDto.recId, out var recId))
			{
				return await ListProvider.GetDataByID(requestDto.cache, recId, requestDto.columns, false, cancellationToken);
			}

			return BadRequest("Not integer: " + requestDto.recId);
		}





		/// <summary>
		/// Получение данных для записей списка по массиву id
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<DataTable> GetDataByIds([FromBody] ListIdsLongDto requestDto, CancellationToken cancellationToken)
		{
			var result = await ListProvider
				.GetDataByIDs(requestDto.cache, requestDto.recIds, requestDto.columns, false, cancellationToken);

			// Only the first table of the outcome is returned.
			return result.Data.Tables[0];
		}

		/// <summary>
		/// Построить древо групп
		/// </summary>
		/// <param name="requestDto"></param>
		/// <param name="cancellationToken"></param>
		/// <response code="200">Запрос выполнен успешно, возвращается тело ответа</response>
		public async Task<DocumentListGetGroupTreeDto> GetGroupTree([FromBody] GetGroupTreeRequestDto requestDto, CancellationToken cancellationToken)
		{
			var nodes = await ListProvider.GetGroupTree(requestDto.cache, requestDto.columns, cancellationToken);

			var result = new DocumentListGetGroupTreeDto
			{
				nodes = nodes,
			};

			return result;
		}

        /// <summary>
        /// Получение ID записи с списке
        /// </summary>
        /// <param name="requestDto"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
		public async Task<long> GetRecordId([FromBody] ListGetRecIdRequestDto requestDto, CancellationToken cancellationToken)
        {
	        // GetRecordId takes no cache key, so the session must be bound to this cache first.
	        await ListProvider.SetSessionData(requestDto.cache, false);
            return await ListProvider.GetRecordId(requestDto.ccValue, requestDto.ccuValue, cancellationToken);
        }

        /// <summary>
        /// Получить группы и ID записей
        /// </summary>
        /// <param name="requestDto"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<DocumentListFilterResultDto> CheckGroups([FromBody] ListFilterRequestDto requestDto, CancellationToken cancellationToken)
        {
	        // As in GetRecordId, the session is bound to the cache before CheckGroups, which takes
	        // no cache key itself.
	        await ListProvider.SetSessionData(requestDto.cache, false);
            return await ListProvider.CheckGroups(requestDto.filters, cancellationToken);
        }



		public async Task<IOutcome> LoadList([FromBody] ListInitRequestDto requestDto, CancellationToken cancellationToken)
		{
			return await LoadListInner(requestDto, cancellationToken);
		}

        public async Task<IOutcome> LoadListInner(ListInitRequestDto requestDto, CancellationToken cancellationToken)
        {
			var initResult = await InitListInner(requestDto, cancellationToken);
			
			// An empty idCache means init produced no cache to read, so an empty outcome is
			// returned without calling GetData.
			if (string.IsNullOrEmpty(initResult.idCache))
			{
				return new RelationalOutcome();
			}

			return await ListProvider.GetData(initResult.idCache, 0, -1, cancellationToken);
		}

	}
}
