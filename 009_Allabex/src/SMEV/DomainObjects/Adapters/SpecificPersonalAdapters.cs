/*
 * Two adapters answer a request-status query the same way. With exactly four arguments and a
 * non-empty first one, they run the stored procedure dbo.GET_COME_STATE and load the returned
 * dataset into a DataStatusResult. Any other input, and any exception from the query, becomes an
 * ApplicationServiceException stored in the result instead of being thrown.
 */
using System;

using Allabex.Core.Utils;
using Allabex.Core.Data;

using Allabex.Smev.Utils;
using Allabex.Smev.DomainObjects.Utils;
using Allabex.Smev.DomainObjects.Exceptions;
using Allabex.Smev.DomainObjects.Result;

namespace Allabex.Smev.DomainObjects.Adapters
{
	public class SocialServiceAdapter : SmevAsyncServiceAdapter<ComeNumResult, DataStatusResult>
	{
		/// <summary>
		/// Получить статус заявки
		/// </summary>		
		public override DataStatusResult GetComeStatus(CommandArguments arguments)
		{
			DataStatusResult result = new DataStatusResult();
			try
			{
				if (arguments.Length == 4)
				{
					string query_code = arguments[0].ToString();
					string qualifier = arguments[1].ToString();
					string ident = arguments[2].ToString();
					string address = arguments[3].ToString();					
					// Only the first argument is checked for emptiness; the other three are passed
					// on even when empty.
					if (!Allabex.Core.Utils.Utils.IsNullOrEmpty(query_code))
					{
						// Each single quote is doubled so that the value stays inside its T-SQL
						// string literal. For example, O'Neil is sent as 'O''Neil'.
						result.Initialize(QueryHelperEx.ExecuteDataset(arguments,
							string.Format("EXEC dbo.GET_COME_STATE '{0}','{1}','{2}','{3}'",
								query_code.Replace("'", "''"), qualifier.Replace("'", "''"),
								ident.Replace("'", "''"), address.Replace("'", "''"))));
						return result;
					}
				}
				// This is reached when the count is not four or the code is empty. The catch below
				// turns it into a result.
				throw new Exception("Оформление заявки. Неправильный формат входных данных.");
			}
			catch (Exception ex)
			{
				// Only the message is kept. The original exception type and stack trace are not
				// carried into the result.
				result.Initialize(new ApplicationServiceException(ex.Message));
				return result;
			}
		}
	}

	/// <summary>
	/// This adapter repeats SocialServiceAdapter's status query unchanged, using the same procedure
	/// and checks.
	/// </summary>
	public class LeaseLandAdapter : SmevAsyncServiceAdapter<ComeNumResult, DataStatusResult>
	{
		public override DataStatusResult GetComeStatus(CommandArguments arguments)
		{
			DataStatusResult result = new DataStatusResult();
			try
			{
				if (arguments.Length == 4)
				{
					string query_code = arguments[0].ToString();
					string qualifier = arguments[1].ToString();
					string ident = arguments[2].ToString();
					string address = arguments[3].ToString();
					if (!Allabex.Core.Utils.Utils.IsNullOrEmpty(query_code))
					{
						result.Initialize(QueryHelperEx.ExecuteDataset(arguments,
							string.Format("EXEC dbo.GET_COME_STATE '{0}','{1}','{2}','{3}'",
								query_code.Replace("'", "''"), qualifier.Replace("'", "''"),
								ident.Replace("'", "''"), address.Replace("'", "''"))));
						return result;
					}
				}
				throw new Exception("Оформление заявки. Неправильный формат входных данных.");
			}
			catch (Exception ex)
			{
				result.Initialize(new ApplicationServiceException(ex.Message));
				return result;
			}
		}

	}

	/// <summary>
	/// It declares no members, so all its behaviour comes from the base adapter.
	/// </summary>
	public class XBookRequestAdapter : SmevAsyncServiceAdapter<ComeNumResult, DataStatusResult>
	{}

}
