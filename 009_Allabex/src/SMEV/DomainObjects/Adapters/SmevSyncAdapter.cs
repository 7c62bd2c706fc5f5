/*
 * Returns the adapter applications that are not yet processed, read from the stored procedure
 * dbo.UnprocessedAdapterComeList, as a DataResult. A failure comes back as an
 * ApplicationServiceException that holds only the message.
 */
using System;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Smev.DomainObjects.Result;
using Allabex.Smev.DomainObjects.Exceptions;
using Allabex.Smev.Utils.Utils;
using System.Data;

namespace Allabex.Smev.DomainObjects.Adapters
{
    public class SmevSyncAdapter
    {
        public DataResult GetUnprocessedAdapterComes(CommandArguments arguments)
        {
            try
            {
                return new DataResult(DataProvider.ExecuteDataSet(arguments, null,  CommandType.StoredProcedure, "dbo.UnprocessedAdapterComeList", 1));
            }
            catch (Exception e)
            {
                return new DataResult(new ApplicationServiceException(e.Message));
            }
        }
    }
}
