/*
 * Passes the first command argument, as a string, to dbo.KU_PERSON_CA_SAVE as nLink and returns
 * the procedure's DataSet.
 */
using System.Data;
using System.Data.Common;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class SaveContractorAdapter
    {

      public DataSet SaveContractor(CommandArguments commandArguments)
        {
          // A null first argument throws here, because ToString is called on it directly.
          var link = commandArguments[0].ToString();
          var linkParameter = DataProvider.CreateParameter(commandArguments, "nLink", link);
            return DataProvider.ExecuteDataSet(commandArguments, (DbConnection)null, CommandType.StoredProcedure, "dbo.KU_PERSON_CA_SAVE", 10, new DbParameter[]
            {
                linkParameter
            });}

    }
}
