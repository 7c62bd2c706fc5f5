using System.Data;

namespace Allabex.SQLAdmin.Share
{
	/// <summary>
	/// Результаты выполнения запроса: данные, сообщения сервера, признак и текст ошибки и база
	/// данных, в которой запрос закончился.
	/// </summary>
	public class QueryResults
	{
		public DataSet Data;
		public bool Error;
		public string ErrorInfo;
		public string Messages;
		public string DbName;

		public QueryResults()
		{
		}

		/// <summary>
		/// Результаты, полученные от веб-службы БД.
		/// </summary>
		public QueryResults(Core.ServiceHelper.localhost.QueryResults results)
		{
			Data = results.Data;
			Error = results.Error;
			ErrorInfo = results.ErrorInfo;
			Messages = results.Messages;
			DbName = results.DbName;
		}
	}
}
