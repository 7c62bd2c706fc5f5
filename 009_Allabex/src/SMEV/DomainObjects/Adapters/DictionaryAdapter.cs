/*
 * Fetches one dictionary from the IS through the stored procedure dbo.GetSmevDict on a single open
 * connection. Optional system values from the fourth argument are inserted under a new Guid made
 * for this call before the procedure runs. They are deleted in a finally block afterwards, so
 * insert, query and delete all share that connection. Any failure, including a missing argument,
 * comes back as a DataResult that carries the exception instead of being thrown.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.Collections;
using Allabex.Core.Utils;
using Allabex.Smev.DomainObjects.Result;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Smev.DomainObjects.Adapters
{
    /// <summary>
    /// Адаптер для работы со справочниками ИС
    /// </summary>
    public class DictionaryAdapter
    {
        /// <summary>
        /// Метод получения данных справочника из ИС
        /// </summary>
        public DataResult GetDict(CommandArguments arguments)
        {
            try
            {
                // Arguments are positional: service code, dictionary code, OKTMO/OKATO code, then
                // an optional SerializableStringDictionary. A null argument makes ToString throw,
                // and the catch below turns that into the result.
                string strService = arguments[0].ToString();
                string strCode = arguments[1].ToString();
                string strMo = arguments[2].ToString();
                // The 'as' cast gives null when the fourth argument is missing or of another type,
                // and then the insert is skipped.
                SerializableStringDictionary sysValues = arguments[3] as SerializableStringDictionary;
                if (strService.IsNullOrEmpty())
                    throw new Exception("Не указан код сервиса");
                if (strCode.IsNullOrEmpty())
                    throw new Exception("Не указан код справочника");
                if (strMo.IsNullOrEmpty())
                    throw new Exception("Не указано ОКТМО/ОКАТО");

                DbParameter parService = DataProvider.CreateParameter(arguments, "service", strService);
                DbParameter parCode = DataProvider.CreateParameter(arguments, "code", strCode);
                DbParameter parMo = DataProvider.CreateParameter(arguments, "mo", strMo);

                using (DbConnection conn = DataProvider.GetOpenConnection(arguments))
                {
                    // The Guid keys the system values inserted for this call and is also passed to
                    // the procedure as PRID.
                    Guid strPrId = Guid.NewGuid();

                    DbParameter parPrId = DataProvider.CreateParameter(arguments, "PRID", strPrId);

                    BaseDataAdapter adapter = new BaseDataAdapter();
                    try
                    {
                        if (sysValues != null && sysValues.Dictionary.Count > 0)
                        {
                            adapter.InsertSysValues(arguments, conn, parPrId, sysValues);
                        }
                        return new DataResult(DataProvider.ExecuteDataSet(arguments, conn, CommandType.StoredProcedure, 
                            "dbo.GetSmevDict", 1, parService, parCode, parMo, parPrId));
                    }
                    finally
                    {
                        // This runs even when nothing was inserted or the procedure failed. It
                        // runs before the using block disposes the connection, so it reuses that
                        // connection.
                        adapter.DeleteSysValues(arguments, conn, parPrId);
                    }
                }                
            }
            catch (Exception e)
            {
                return new DataResult(e);
            }
        }
    }
    
}
