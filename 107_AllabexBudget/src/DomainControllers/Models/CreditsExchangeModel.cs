using System;
using System.Data;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.DbClient;

namespace Allabex.Budget.DomainControllers.Models
{
    /// <summary>
    /// The exchange of credits with a consumer on a data source (none: the application's own).
    /// </summary>
    [KnownEntityID("CREDITS_EXCHANGE")]
    public class CreditsExchangeModel
    {
        private readonly DbAccessProvider m_dbAccessProvider = new DbAccessProvider();

        public DataSource DataSource { get; set; }

        /// <summary>
        /// Carries the exchange out: "import" runs the identifier's script on the server as it is.
        /// </summary>
        public void Execute(CreditsExchangeIdentifier identifier)
        {
            if (string.Compare(identifier.Mode, "import", StringComparison.OrdinalIgnoreCase) != 0)
                throw new NotSupportedException(string.Format("Режим обмена '{0}' не поддерживается", identifier.Mode));
            var dataSource = DataSource ?? ApplicationContext.Current.MainDataSource;
            m_dbAccessProvider.ResolveDbAccess(dataSource)
                .ExecuteNonQueryAsync(dataSource.ConnectionSettings, null, CommandType.Text, identifier.Query, default(System.Threading.CancellationToken))
                .GetAwaiter().GetResult();
        }
    }
}
