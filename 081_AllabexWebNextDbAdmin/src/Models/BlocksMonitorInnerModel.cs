/*
 * Loads data for the session's data source and turns its first table into a list of row
 * dictionaries plus a list of column names. The model is picked once when this object is built,
 * and each LoadOutcome call runs a fresh asynchronous fetch.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Utilites;
using Allabex.Core.DomainModels.Abstract;
using Allabex.DbAdmin.DomainModels;

namespace Allabex.WebNext.DbAdmin.Models
{
    public class BlocksMonitorInnerModel : SqlAdminInnerModel
    {
        private readonly BlocksMonitorModel m_blocksMonitorModel;

        public BlocksMonitorInnerModel(
            IUserSessionAccessor userSessionAccessor,
            SqlAdminDataSourceStorage sqlAdminDataSourceStorage,
            ModelProvider<BlocksMonitorModel> modelProvider
        ) : base(userSessionAccessor, sqlAdminDataSourceStorage)
        {
            // The model is resolved only here, so it stays bound to the data source the session
            // had at construction.
            m_blocksMonitorModel = modelProvider.ResolveModel(UserSession.DataSource);
        }

        public async Task<(List<Dictionary<string, object>>, List<string>)> LoadOutcome()
        {
            var outcome = await m_blocksMonitorModel.GetDataAsync();

            // Only the first table is read; any other tables in the result are ignored.
            var dt = outcome.Data.Tables[0];

            return ((List<Dictionary<string, object>>)dt.GetJsonRows(), dt.GetColumnsList());
        }
    }
}
