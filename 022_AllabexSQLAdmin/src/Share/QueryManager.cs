using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Allabex.SQLAdmin.Share
{
	/// <summary>
	/// Выполняет запрос прямо на SQL Server.
	/// </summary>
	public static class QueryManager
	{
		/// <summary>
		/// Выполняет запрос в базе dbName (пусто - база строки подключения) и возвращает все
		/// наборы результатов, сообщения сервера и базу, в которой запрос закончился. Ошибка
		/// сервера возвращается в результатах в виде "Msg N, Level L, State S, Line K\nтекст".
		/// </summary>
		public static QueryResults ExecuteQuery(string connectionString, string dbName, string query)
		{
			var results = new QueryResults();
			var messages = new StringBuilder();
			using (var conn = new SqlConnection(connectionString))
			{
				conn.InfoMessage += delegate(object sender, SqlInfoMessageEventArgs e)
				{
					foreach (SqlError error in e.Errors)
						messages.Append(error.Message).Append('\n');
				};
				conn.Open();
				if (!String.IsNullOrEmpty(dbName))
					conn.ChangeDatabase(dbName);
				try
				{
					using (var command = new SqlCommand(query, conn))
					{
						command.CommandTimeout = 0;
						var data = new DataSet();
						new SqlDataAdapter(command).Fill(data);
						results.Data = data;
					}
				}
				catch (SqlException ex)
				{
					var errorInfo = new StringBuilder();
					foreach (SqlError error in ex.Errors)
						errorInfo.AppendFormat("Msg {0}, Level {1}, State {2}, Line {3}\n{4}\n", error.Number, error.Class, error.State, error.LineNumber, error.Message);
					results.Error = true;
					results.ErrorInfo = errorInfo.ToString();
					messages.Append(results.ErrorInfo);
				}
				results.Messages = messages.ToString();
				results.DbName = conn.Database;
			}
			return results;
		}
	}
}
