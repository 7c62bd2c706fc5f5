/*
 * Sends an application to a synchronous IS by executing the temp-table batch that GetSaveScript
 * builds from a DataSet and its XsdSchema, with the sync flag on. The result is created with new()
 * and receives either the returned DataSet or the exception. Missing or mistyped arguments are
 * stored on it as an ApplicationServiceException instead of being thrown.
 */
using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Smev.DomainObjects.Data;
using Allabex.Smev.DomainObjects.Result;
using Allabex.Smev.DomainObjects.Utils;
using Allabex.Smev.DomainObjects.Exceptions;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev.DomainObjects.Adapters
{
    /// <summary>
    /// Адаптер для синхронных ИС
    /// </summary>
    public class SmevSyncServiceAdapter<TComeResult> where TComeResult : class, IComeResult, new()
    {
        /// <summary>
        /// Метод передачи заявки в ИС
        /// </summary>
        /// <param name="arguments">Аргументы</param>
        /// <returns>Результат выполнения</returns>
        public TComeResult ExecuteCome(CommandArguments arguments)
        {
            var result = new TComeResult();
            try
            {
                var ds = arguments.GetArgument<DataSet>(0);
                var schema = arguments.GetArgument<XsdSchema>(1);
                if (ds != null && schema != null)
                {
                    // Passing true makes the batch run EXEC R_COME_SAVE 1, which is the only
                    // difference from the asynchronous PrepareCome.
                    result.Initialize(QueryHelperEx.ExecuteDataset(arguments, ds.GetSaveScript(schema, true)));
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
    }
}
