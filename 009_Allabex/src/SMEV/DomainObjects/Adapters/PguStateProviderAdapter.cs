/*
 * Wraps three database calls for the exchange with the PGU: listing applications in an error
 * state, preparing a SOAP request for one application, and parsing the SOAP response received for
 * it. Each method returns a DataResult that holds either the returned DataSet or an
 * ApplicationServiceException built from the caught error's message. Prepare and parse take the
 * application link as their first argument and reject a link of zero or less before touching the
 * database.
 */
using System;
using System.Data;
using System.Data.Common;

using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.Utils;
using Allabex.Smev.DomainObjects.Result;
using Allabex.Smev.DomainObjects.Utils;
using Allabex.Smev.DomainObjects.Exceptions;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev.DomainObjects.Adapters
{
    /// <summary>
    /// Адаптер для обмена с ПГУ
    /// </summary>
    public class PguStateProviderAdapter
    {
        /// <summary>
        /// Список заявок в ошибочном статусе
        /// </summary>
        public DataResult GetErrorStateComes(CommandArguments arguments)
        {
            DataResult result = new DataResult();
            try
            {
                // QueryHelperEx catches query errors itself and returns the Exception object. A
                // failing query therefore reaches Initialize as the original exception, not
                // through the catch below.
                result.Initialize(QueryHelperEx.ExecuteDataset(arguments, "exec dbo.ErrorStateComesList"));
                return result;
            }
            catch (Exception e)
            {
                // Only the message is kept, so the original exception type and stack trace are
                // lost.
                result.Initialize(new ApplicationServiceException(e.Message));
                return result;
            }
        }

        /// <summary>
        /// Подготовка пакета для передачи в ПГУ
        /// </summary>
        /// <param name="arguments">Аргументы</param>
        /// <returns>Результат выполнения</returns>
        public DataResult PrepareSoapRequestToPgu(CommandArguments arguments)
        {
            var result = new DataResult();
            try
            {
                int link = arguments.GetArgument<int>(0);
                // A link of 0 or less raises the input error, so it never reaches the procedure.
                if (link <= 0) throw new Exception("Неверный набор параметров");

                DbParameter linkParameter = DataProvider.CreateParameter(arguments, "linkCome", link);

                result.Initialize(DataProvider.ExecuteDataSet(arguments, null, CommandType.StoredProcedure, "dbo.PrepareSoapRequestToPgu", 1, linkParameter));
                return result;
            }
            catch (Exception e) 
            { result.Initialize(new ApplicationServiceException(e.Message)); }
            return result;
        }

        /// <summary>
        /// Парсинг полученного от ПГУ ответа
        /// </summary>
        public DataResult ParseSoapResposeFromPgu(CommandArguments arguments)
        {
            DataResult result = new DataResult();
            try
            {
                int link = arguments.GetArgument<int>(0);
                string response = arguments.GetArgument<string>(1);
                // Both values are required: a link of 0 or less, or a null or empty response,
                // raises the error that ends up as the result's exception.
                if (link <= 0 || response.IsNullOrEmpty()) throw new Exception("Неверный набор параметров");
                
                DbParameter linkParameter = DataProvider.CreateParameter(arguments, "linkCome", link);
                DbParameter responseParameter = DataProvider.CreateParameter(arguments, "response", response);

                result.Initialize(DataProvider.ExecuteDataSet(arguments, null, CommandType.StoredProcedure, "dbo.ParseSoapResponseFromPgu", 1, linkParameter, responseParameter));
                return result;
            }
            catch (Exception e)
            { result.Initialize(new ApplicationServiceException(e.Message)); }
            return result;
        }
    }
}
