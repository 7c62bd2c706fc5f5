/*
 * Reads the licence state of one complex through dbo.complex_registration on the model's own data
 * source. It copies the first row's text columns into an ActivationOutcome, which also keeps the
 * whole data set it came from.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Activation (licensing) of the complexes of a database: the licence state of a complex as
    /// dbo.complex_registration gives it.
    /// </summary>
    public class ActivationModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public ActivationModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The licence state of the complex in the model's database.
        /// </summary>
        public async Task<ActivationOutcome> GetRegistrationInfoAsync(int complexId, CancellationToken cancellationToken = default)
        {
            // The database access is chosen by the data source's type, so the placeholder syntax
            // in the query text comes from the same access that creates the parameter.
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            // The complex id is passed as a parameter value and is not spliced into the query
            // text.
            var nComplex = dbAccess.CreateParameter("nComplex", complexId);
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                "select * from dbo.complex_registration(" + dbAccess.GetParameterPlaceholder(nComplex.ParameterName) + ")", 1, cancellationToken, nComplex).ConfigureAwait(false);
            var outcome = new ActivationOutcome { Data = data };
            var row = outcome.GetFirstRow();
            // When the function returns no row, the outcome keeps only Data and its named fields
            // stay null; a column holding DBNull or a non-string value also gives null through the
            // as cast.
            if (row != null)
            {
                outcome.ComplexName = row["complex_name"] as string;
                outcome.ComplexVersion = row["complex_version"] as string;
                outcome.OrgInn = row["org_inn"] as string;
                outcome.OrgName = row["org_name"] as string;
                outcome.Region = row["region"] as string;
            }
            return outcome;
        }
    }
}
