/*
 * Reads the adapter's unprocessed SMEV 2 requests from the database and adds them to the shared
 * SmevSync2 unprocessed store. InternalProcess fetches them with a domain command, stops with a
 * log line when nothing came back, turns each row into a Come, then logs how many requests are
 * waiting and in progress. A failed read is logged and rethrown, so nothing is added on error.
 */
using System.Data;
using System.Linq;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.SMU.DomainObjects.Adapters;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.Utils;
using Allabex.Webservice.Lib;

namespace Allabex.Smev.Sync.Service.V2
{

	/// <summary>
	/// Возвращает необработанные заявки из адаптера
	/// </summary>
	public class GetUnprocessedAdapterComes : SmevThreadBase
	{
		public GetUnprocessedAdapterComes() : base( "Чтение необработанных заявок СМЭВ 2") 
		{}


		protected override void InternalProcess()
		{
			var data = GetUnprocessedAdapterComesData();
			// Null data, a set with no tables, or an empty first table all count as "nothing to
			// do"; only the first table is ever read.
			if (data == null || data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0)
			{
				Log("Нет необработанных заявок");
				return;
			}
			Add(data);
			LogCount();
		}

		private void LogCount()
		{
			var sb = new StringBuilder();
			// Counts are split by state: Process covers requests awaiting a status or result, Send
			// covers requests still to be sent.
			var unprocessedCount = SmevSync2.UnprocessedDataCount(come => come.State == ComeState.Process);
			var processedCount = SmevSync2.ProcessedDataCount(come => come.State == ComeState.Process);
			sb.AppendFormat(
				"Количество заявок для получения статуса или результата: ожидают обработки: {0} обрабатываются: {1}",
				unprocessedCount, processedCount);
			sb.AppendLine();
			unprocessedCount = SmevSync2.UnprocessedDataCount(come => come.State == ComeState.Send);
			processedCount = SmevSync2.ProcessedDataCount(come => come.State == ComeState.Send);
			sb.AppendFormat(
				"Количество заявок для отправки: ожидают обработки: {0} обрабатываются: {1}",
				unprocessedCount, processedCount);

			Log(sb.ToString());
		}

		private static void Add(DataSet data)
		{
			// Every row of the first table becomes one Come, and the whole list is added in a
			// single call.
			var comes = data.Tables[0].Rows.Cast<DataRow>().Select(row => new Come(row)).ToList();
			SmevSync2.UnprocessedDataAdd(comes);
		}

		private DataSet GetUnprocessedAdapterComesData()
		{
			SmevSyncAdapter adapter = Singleton.GetInstanse<SmevSyncAdapter>();
			CommandArguments args = CommandArgumentsBuilder.Create();
			var result =
				DomainProxy<DataResult>.ExecuteCommand(new DomainCommand<DataResult>(adapter.GetUnprocessedAdapterComes),
				                                       args);
			// Errors arrive inside the result rather than as a thrown exception, so they must be
			// checked here.
			if (result.Exception != null)
			{
				Log(string.Format("{0}:\n{1}\n", "Ошибка при чтении списка необработанных заявок из БД", result.Exception));
				throw new System.Exception("Ошибка при чтении списка необработанных заявок из БД", result.Exception);
			}
			return result.Data;
		}
	}
}
