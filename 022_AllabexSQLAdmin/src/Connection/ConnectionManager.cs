using System;
using System.Windows.Forms;

using System.Collections;
using System.Text.RegularExpressions;

using System.Data;
using System.Data.SqlClient;

using Microsoft.AnalysisServices;

using Allabex.SQLAdmin.Forms;

using Allabex.SQLAdmin.Share;

namespace Allabex.SQLAdmin.Connection
{
	internal class ConnectionManager
	{
		/// <summary>
		/// Объект подключения к SSAS
		/// </summary>
		public static Server SSASServer;

		/// <summary>
		/// Проверить подключения
		/// </summary>
		public static void CheckConnection()
		{
			//Проверяем только то подключение, которое будем использовать
			if(ConnectionParams.ServerType == Configuration.ServerType.SqlServer)
			{				
				if(ConnectionParams.DirectConnect)
				{
					// The connection is opened and closed at once only to prove the connection
					// string works; an exception here is the check failing.
					using(IDbConnection conn = new SqlConnection(ConnectionParams.ConnectionString))
					{
						conn.Open();
						conn.Close();
					}
				}
				else 
				{
					ServiceHelperPA.Authorize(ConnectionParams.ConnectionString);
				}
			}
			else if (ConnectionParams.ServerType == Configuration.ServerType.AS)
			{
				// An existing Server object is disconnected and reused rather than replaced.
				if(SSASServer != null)
				{
					SSASServer.Disconnect();
				}
				else
				{
					SSASServer = new Server();
				}
				SSASServer.Connect(ConnectionParams.ConnectionString);
			}
		}
		
		/// <summary>
		/// Создать запрос
		/// </summary>
		/// <param name="query">Текст запроса</param>
		/// <param name="dbName">База данных</param>
		/// <returns>Результаты запроса</returns>
		public static QueryResults SQLQuery(string query, string dbName)
		{
			return SQLQuery(query, dbName, ConnectionParams.ConnectionString);
		}

		/// <summary>
		/// Создать запрос
		/// </summary>
		/// <param name="query">Текст запроса</param>
		/// <param name="dbName">База данных</param>
		/// <param name="ConnString">строка соединения</param>
		/// <returns>Результаты запроса</returns>
		public static QueryResults SQLQuery(string query, string dbName, string ConnString)
		{
			return SQLQuery(query, dbName, ConnString, null);
		}

		/// <summary>
		/// Создать запрос
		/// </summary>
		/// <param name="query">Текст запроса</param>
		/// <param name="dbName">База данных</param>
		/// <param name="ConnString">строка соединения</param>
		/// <param name="QueryContinueWork">Делегат для продолжения запроса</param>
		/// <returns>Результаты запроса</returns>
		public static QueryResults SQLQuery(string query, string dbName, string ConnString, BackgroundWorkerContinueDelegate QueryContinueWork)
		{
			Cursor SourceCursor = Cursor.Current;
			//вот сейчас мы пойдем за данными			
			ArrayList paramList = new ArrayList();
			paramList.Add(query);
			paramList.Add(dbName);
			paramList.Add(ConnString);
			// Slot 3 is the result slot that the worker thread fills in. Until then it holds an
			// empty string, which the final "as QueryResults" turns into null.
			paramList.Add("");
			ConnectionMessageFilter filter = new ConnectionMessageFilter();
			Application.AddMessageFilter(filter);
			System.Threading.Thread connectionThread = new System.Threading.Thread(SQLQueryThread);
			connectionThread.Start(paramList);			
			// Polls every 100 ms and pumps the filtered messages, so the window repaints while the
			// caller still blocks until the worker ends.
			while(connectionThread.IsAlive)
			{
				System.Threading.Thread.Sleep(100);
				if (connectionThread.IsAlive)
				{
					Application.DoEvents();					
					Cursor.Current = Cursors.WaitCursor;
				}
				if(QueryContinueWork != null && QueryContinueWork() == false)
				{
					// Abort is requested on every poll where the delegate returns false. The loop
					// keeps running until the thread actually stops.
					connectionThread.Abort();
				}
			}
			
			//с этими данными мы идем их возвращать...
			Application.RemoveMessageFilter(filter);
			Cursor.Current = SourceCursor;
			// Null if the worker stopped before writing slot 3.
			return paramList[3] as QueryResults;
		}

		private static void SQLQueryThread(object param)
		{
			try
			{
				ArrayList queryParams = (ArrayList)param;

				string query = queryParams[0] as string;
				string dbName = queryParams[1] as string;
				string ConnString = queryParams[2] as string;

				if (query.StartsWith("GO\r\n", StringComparison.OrdinalIgnoreCase) || query.StartsWith("GO\n", StringComparison.OrdinalIgnoreCase))
				{
					// Only the two letters are dropped and the line break stays, e.g.
					// "GO\r\nSELECT 1" becomes "\r\nSELECT 1".
					query = query.Substring(2);
				}
				// A trailing "\nGO" loses only "GO", e.g. "SELECT 1\nGO" becomes "SELECT 1\n".
				if (query.EndsWith("\nGO", StringComparison.OrdinalIgnoreCase))
				{
					query = query.Substring(0, query.Length - 2);
				}

				if(ConnectionParams.DirectConnect)
				{
					QueryResults qr = QueryManager.ExecuteQuery(ConnString, dbName, query);
					//вот с этими данными мы и вернемся
					queryParams[3] = qr;
				}
				else
				{
					Core.ServiceHelper.localhost.QueryResults qr = ServiceHelperPA.ExecuteQuery(ConnString, dbName, query);
					QueryResults qrLocal = new QueryResults(qr);
					if(qrLocal.Messages != null)
					{
						// Normalises line endings: "a\r\nb" and "a\nb" both end up as "a\r\nb".
						qrLocal.Messages = qrLocal.Messages.Replace("\r", "");
						qrLocal.Messages = qrLocal.Messages.Replace("\n", "\r\n");
					}
					
					//с этими данными мы идем их возвращать...
					queryParams[3] = qrLocal;
				}
			}
			catch (Exception ex)
			{
				// Any failure, including the query text being null, is returned as an error result
				// instead of escaping the thread.
				QueryResults qr = new QueryResults();
				qr.Error = true;
				qr.ErrorInfo = ex.Message;
				qr.Messages = ex.Message;
				ArrayList errorParams = param as ArrayList;
				if (errorParams != null && errorParams.Count > 3)
				{
					errorParams[3] = qr;
				}
			}
		}

		/// <summary>
		/// Получить результаты выполнения SQL-скрипта
		/// </summary>
		/// <param name="query">Текст запроса</param>
		/// <param name="dbName">База данных</param>
		/// <returns>DataSet</returns>
		public static DataSet ExecuteDataSet(string query, string dbName)
		{
			Program.formMain.TimerStart();
			QueryResults qr = ConnectionManager.SQLQuery(query, dbName);
			Program.formMain.TimerStop();

			//по совместительству тут идет и проверка на ошибки
			if(qr.Error)
			{
				// For errors starting with "Msg 50000", only the text after the first line is
				// thrown. Singleline lets the group span several lines.
				Regex r = new Regex("^Msg 50000(?:.*?)\n(.*)", RegexOptions.Singleline);
				Match exMatch = r.Match(qr.ErrorInfo);
				if(exMatch.Success)
				{
					throw new Exception(exMatch.Groups[1].Value);
				}
				else
				{
					string exText = string.Format("Ошибка при выполнении SQL скрипта:\n\"{0}\"\n\n{1}", query, qr.ErrorInfo);
					throw new Exception(exText);
				}
			}

			return qr.Data;
		}
	}
}
