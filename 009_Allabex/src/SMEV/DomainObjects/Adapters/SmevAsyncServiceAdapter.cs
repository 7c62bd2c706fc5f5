/*
 * Generic adapter for asynchronous IS exchange, parameterised by the result types it fills.
 * PrepareCome turns a DataSet described by an XsdSchema into a temp-table SQL batch via
 * GetSaveScript with the sync flag off. GetComeStatus and GetComeResult build EXEC statements from
 * positional arguments. Every method creates its result with new() and passes it the DataSet or
 * Exception that QueryHelperEx returns. Invalid input or a thrown error becomes an
 * ApplicationServiceException stored on the result, so callers inspect the result's Exception
 * rather than catching.
 */
using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.Utils;
using Allabex.Smev.DomainObjects.Data;
using Allabex.Smev.DomainObjects.Result;
using Allabex.Smev.DomainObjects.Utils;
using Allabex.Smev.DomainObjects.Exceptions;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev.DomainObjects.Adapters
{
    /// <summary>
    /// Асинхронный адаптер
    /// </summary>
    public class SmevAsyncServiceAdapter<TComeNumResult, TComeStatusResult> where TComeNumResult : class, IComeNumResult, new()
                                                                    where TComeStatusResult : class, IComeStatusResult, new()
    {
        /// <summary>
        /// Регистрация заявки в ИС
        /// </summary>
        /// <param name="arguments">Аргументы</param>
        /// <returns>Результат выполнения</returns>
        public TComeNumResult PrepareCome(CommandArguments arguments)
        {
            var result = new TComeNumResult();
            try
            {
                // Both arguments must be present and of the expected types; otherwise the
                // input-format error below is thrown and caught.
                var ds = arguments.GetArgument<DataSet>(0);
                var schema = arguments.GetArgument<XsdSchema>(1);
                if (ds != null && schema != null)
                {
                    // Passing false makes the batch call R_COME_SAVE with 0. With ComeNumResult,
                    // the returned NUM and LINK cells become Num and Link.
                    result.Initialize(QueryHelperEx.ExecuteDataset(arguments, ds.GetSaveScript(schema, false)));
                    return result;
                }
                throw new Exception("Оформление заявки. Неправильный формат входных данных.");
            }
            catch (Exception e)
            {
                result.Initialize(new ApplicationServiceException(e.Message));
                return result;
            }
        }

        /// <summary>
        /// Статус заявки в ИС
        /// </summary>
        /// <param name="arguments">Аргументы</param>
        /// <returns>Результат выполнения</returns>
        public virtual TComeStatusResult GetComeStatus(CommandArguments arguments)
        {
            var result = new TComeStatusResult();
            try
            {
                // Exactly three arguments are required: application number, provider code and
                // service code. Any other count yields the input-format error.
                if (arguments.Length == 3)
                {
                    var number = arguments[0].ToString();
                    var providerCode = arguments[1].ToString();
                    var serviceCode = arguments[2].ToString();
                    // Only the number must be non-empty; empty provider or service codes are sent
                    // as empty strings.
                    if (!(number.IsNullOrEmpty()))
                    {
                        // Values are inlined into the statement text with each single quote
                        // doubled, so the value stays inside its literal: ab'c is sent as 'ab''c'.
                        result.Initialize(
                            QueryHelperEx.ExecuteDataset(arguments,
                                                    string.Format("EXEC dbo.GET_COME_STATE '{0}','{1}','{2}'",
                                                                  number.Replace("'", "''"), providerCode.Replace("'", "''"), serviceCode.Replace("'", "''"))));
                        return result;
                    }
                }
                throw new Exception("Оформление заявки. Неправильный формат входных данных.");
            }
            catch (Exception e)
            {
                result.Initialize(new ApplicationServiceException(e.Message));
                return result;
            }
        }

        /// <summary>
        /// Результат выполнения заявки
        /// </summary>
        /// <param name="arguments">Аргументы</param>
        /// <returns>Результат выполнения</returns>
        public TComeStatusResult GetComeResult(CommandArguments arguments)
        {
            var result = new TComeStatusResult();
            try
            {
                // Exactly two arguments are required: a link and a transaction id. A link of 0 or
                // less, or any other argument count, gives the input-format error.
                if (arguments.Length == 2)
                {
                    var link = arguments[0].To<int>();
                    var transactionId = arguments[1].ToString();
                    if (link > 0)
                    {
                        // The link is an int and is written without quotes; only the transaction
                        // id is quoted, with its single quotes doubled.
                        result.Initialize(
                            QueryHelperEx.ExecuteDataset(arguments,
                                                    string.Format("EXEC EXECUTE_COME {0},'{1}'",
                                                                  link, transactionId.Replace("'", "''"))));
                        return result;
                    }
                }
                throw new Exception("Оформление заявки. Неправильный формат входных данных.");
            }
            catch (Exception e)
            {
                result.Initialize(new ApplicationServiceException(e.Message));
                return result;
            }
        }
    }
}
