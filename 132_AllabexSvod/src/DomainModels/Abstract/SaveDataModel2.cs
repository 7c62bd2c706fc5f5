using System.Data;
using System.Data.Common;
using Allabex.Core.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Saves data through the stored procedure of a <see cref="SaveDataIdentifier2"/>: its integer
    /// and string arguments, and the data set as XML in the argument xData.
    /// </summary>
    public static class SaveDataModel2
    {
        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        /// <summary>
        /// Calls the procedure; the result holds its name and the first table it returns (null when none).
        /// </summary>
        public static async Task<SvodSaveResult> SaveDataAsync(DataSource dataSource, SaveDataIdentifier2 identifier, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var parameters = new List<DbParameter>();
            if (identifier.StoredProcedureIntParams != null)
            {
                foreach (var param in identifier.StoredProcedureIntParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, param.Value.HasValue ? (object)param.Value.Value : DBNull.Value));
            }
            if (identifier.StoredProcedureStringParams != null)
            {
                foreach (var param in identifier.StoredProcedureStringParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, (object)param.Value ?? DBNull.Value));
            }
            if (identifier.SaveData != null)
                parameters.Add(dbAccess.CreateParameter("xData", identifier.SaveData.GetXml()));
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, identifier.StoredProcedure, 0,
                cancellationToken, parameters.ToArray()).ConfigureAwait(false);
            return new SvodSaveResult
            {
                StoredProcedureName = identifier.StoredProcedure,
                ReportOutputTable = data.Tables.Count > 0 ? data.Tables[0] : null,
                OutputDataSet = data
            };
        }
    }
}
