using DocumentFormat.OpenXml.Office2010.ExcelAc;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Webservice.Client;
using Allabex.WebNext.GZ.Dto.Request;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.WebNext.Controllers;
using Microsoft.AspNetCore.Mvc;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace Allabex.WebNext.GZ.Controllers
{
	/// <summary>
	/// Контроллер ЕГРЮЛ
	/// </summary>
	public class GzEgrulController : BaseController
	{
		#region Конструктор
		/// <summary>
		/// Контроллер
		/// </summary>
		public GzEgrulController(BaseControllerDeps deps, ModelProvider<GetDictionaryFromServiceModel>
				getDictionaryFromServiceModelProvider, IEgrulDataLoaderProvider egrulDataLoaderProvider,
			ServiceHelper serviceHelper)
			: base(deps)
		{
			m_getDictionaryFromServiceModelProvider = getDictionaryFromServiceModelProvider;
			m_egrulDataLoaderProvider = egrulDataLoaderProvider;
			m_serviceHelper = serviceHelper;
		}
		#endregion

		#region Приватные свойства
		/// <summary>
		/// Множество моделей из Типизированного словаря документов или справочников с использованием внешнего сервиса
		/// </summary>
		private readonly ModelProvider<GetDictionaryFromServiceModel> m_getDictionaryFromServiceModelProvider;

		/// <summary>
		/// Провайдер моделей загрузки единого государственного реестра юрлиц из различных источников
		/// </summary>
		private readonly IEgrulDataLoaderProvider m_egrulDataLoaderProvider;

		/// <summary>
		/// Хелпер для работы с веб-сервисом
		/// </summary>
		private readonly ServiceHelper m_serviceHelper;
		#endregion

		#region Обработка работы хранимых процедур ActionMethods


		/// <summary>
		/// Загрузка данных из ЕГРЮЛ по человеческому индификатору организации
		/// </summary>
		/// <param name="request">Запрос с параметрами</param>
		/// <param name="cancellationToken">Токен отмены</param>
		/// <returns>Результат - таблица ЕГРЮЛ, запрошенная по справочнику</returns>
		public async Task<DataTable> LoadEgrulByField([FromBody] EgrulServiceRequestDto request, CancellationToken cancellationToken)
		{
			var result = 
				await m_getDictionaryFromServiceModelProvider
					.ResolveModel(DataSource, null,null,default)
					.GetOutcomeFromServiceAsync(request.ObjectCode, request.DocCode, request.SearchCode,request.ObjectParameters, m_serviceHelper, m_egrulDataLoaderProvider,
						cancellationToken);
			return 
				(result as RelationalOutcome)?.Data?.Tables[0] ?? new DataTable();
		}

		#endregion

	}
}
