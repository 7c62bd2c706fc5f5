using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient.Interfaces;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Administration of users' certificates of the model's data source: approving and unblocking
    /// the certificates of checked links.
    /// </summary>
    public class AdministrationCertificateModel : BaseModel
    {
        /// <summary>
        /// Profile key of the login and password last used for the administration.
        /// </summary>
        public const string CertNameProfile = "AdministrationCertificateName";

        private readonly IProxy<CertificateAdapter> m_certificateProxy;
        private readonly IProxy<SettingsAdapter> m_settingsProxy;

        public AdministrationCertificateModel(BaseModelDeps baseModelDeps, IProxy<CertificateAdapter> certificateProxy, IProxy<SettingsAdapter> settingsProxy)
            : base(baseModelDeps)
        {
            m_certificateProxy = certificateProxy;
            m_settingsProxy = settingsProxy;
        }

        /// <summary>
        /// Approves the certificates of the given records (pairs of object code and link, or links
        /// alone: the last item is the link) and gives the report of the database's messages.
        /// </summary>
        public async Task<HtmlResult> ApproveGetCertificateAsync(List<string[]> values, CancellationToken cancellationToken = default)
        {
            var links = values?.Select(value => value[value.Length - 1]).ToList();
            var outcome = await OperationAsync(null, links, string.Empty, CertificateMode.Approve, string.Empty, string.Empty, cancellationToken).ConfigureAwait(false);
            return outcome.HtmlResult;
        }

        /// <summary>
        /// Runs the operation on the certificate of every link (site and application server name the
        /// web server of the desktop administration; login and password its account) and gives the
        /// report of the database's messages, one line per link, with the authorization service
        /// (setting NASTR_ADD_PROPS/NASTR_AUTH_SERVICE) the certificates are also registered at.
        /// </summary>
        public async Task<AdministrationCertificateOutcome> OperationAsync(string site, List<string> links, string appServer, CertificateMode mode,
            string login, string password, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(DataSource);
            var report = new StringBuilder();
            var list = links?.ToList() ?? new List<string>();
            foreach (var link in list)
            {
                var message = await m_certificateProxy.ExecuteAsync(a => a.OperationAsync(arguments, link, mode, cancellationToken), cancellationToken).ConfigureAwait(false);
                report.Append($"<br>{message}");
            }

            var authService = await m_settingsProxy.ExecuteAsync(a => a.GetValueAsync(arguments, "NASTR_ADD_PROPS", "NASTR_AUTH_SERVICE", -1, cancellationToken), cancellationToken).ConfigureAwait(false);
            return new AdministrationCertificateOutcome
            {
                HtmlResult = new HtmlResult(report.ToString()),
                AuthService = authService,
                List = list
            };
        }
    }
}
