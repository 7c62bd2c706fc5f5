/*
 * Exposes SMEV settings operations through two routes. Most methods create command arguments from
 * DataSource and call SmevSettingsAdapter or SettingsAdapter through a proxy, awaiting with
 * ConfigureAwait(false). The last three methods skip the proxy and call the injected
 * SmevSettingsAdapter directly with a KsDbClientAsync supplied by the caller, without a
 * cancellation token.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.DbClient.Interfaces;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Settings;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Extensions;
using Allabex.SMEV.DomainObjects.Smev3;

namespace Allabex.SMEV.DomainModels.Models
{
    public class SmevSettingsModel : BaseModel
    {

        /// <summary>
        /// Used only by GetReferAsync for reference links.
        /// </summary>
        private readonly IProxy<SettingsAdapter> m_settingsProxy;
        private readonly IProxy<SmevSettingsAdapter> m_smevSettingsProxy;
        /// <summary>
        /// Direct adapter instance for the calls that take an explicit database client rather than
        /// going through a proxy.
        /// </summary>
        private readonly SmevSettingsAdapter m_smevSettingsAdapter;

        public SmevSettingsModel(
                BaseModelDeps baseModelDeps,
                SmevSettingsAdapter smevSettingsAdapter,
                IProxy<SettingsAdapter> settingsProxy,
                IProxy<SmevSettingsAdapter> smevSettingsProxy
            ) : base(baseModelDeps)
        {
            m_smevSettingsAdapter = smevSettingsAdapter;
            m_settingsProxy = settingsProxy;
            m_smevSettingsProxy = smevSettingsProxy;
        }

        public async Task<string> SaveReferAsync(SaveReferData referData, CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            // Only the refer data and token reach the adapter; the command arguments built above
            // are not passed.
            string c = await m_smevSettingsProxy.ExecuteAsync( a => a.SaveReferAsync( referData, cancellationToken), cancellationToken).ConfigureAwait(false);
            return c;
        }

        public async Task<ReferLinks> GetReferAsync(string objCode, string propCode, int user, CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            // This lookup goes through the general settings proxy, not the SMEV one, and forwards
            // the object code, property code and user.
            ReferLinks c = await m_settingsProxy.ExecuteAsync( a => a.GetReferLinks2Async(objCode, propCode, user, cancellationToken), cancellationToken).ConfigureAwait(false);
            return c;
        }

        public async Task<string> GetInfoSysCertSNAsync(CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            string c = await m_smevSettingsProxy.ExecuteAsync( a => a.GetInfoSysCertSNAsync(arguments, cancellationToken), cancellationToken).ConfigureAwait(false);
            return c;
        }


        public async Task<string> GetPersCertSNAsync(CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            string c = await m_smevSettingsProxy.ExecuteAsync( a => a.GetPersCertSNAsync(arguments, cancellationToken), cancellationToken).ConfigureAwait(false);
            return c;
        }

        public async Task SetPersCertSNAsync(string persCertSN, CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            // Completes without a value; only the serial number and command arguments are sent.
            await m_smevSettingsProxy.ExecuteAsync( a => a.SetPersCertSNAsync(arguments, persCertSN, cancellationToken), cancellationToken).ConfigureAwait(false);
        }


        public async Task<PersCertSelType> GetPersCertSelTypeAsync(CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            // The selection type is returned as whatever the adapter reports.
            PersCertSelType c = await m_smevSettingsProxy.ExecuteAsync( a => a.GetPersCertSelTypeAsync(arguments, cancellationToken), cancellationToken).ConfigureAwait(false);
            return c;
        }

        public async Task<bool> GetPersCertUseISWebAsync(CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            bool c = await m_smevSettingsProxy.ExecuteAsync( a => a.GetPersCertUseISWebAsync(arguments, cancellationToken), cancellationToken).ConfigureAwait(false);
            return c;
        }

        public async Task<string> GetUserKeyIdAsync(CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            string c = await m_smevSettingsProxy.ExecuteAsync( a => a.GetUserKeyIdAsync(arguments, cancellationToken), cancellationToken).ConfigureAwait(false);
            return c;
        }

        /// <summary>
        /// mode may be null; what a null mode resolves to is decided by the adapter.
        /// </summary>
        public async Task<string> GetSmev3ServiceUri(KsDbClientAsync client, Smev3Mode? mode)
        {
            string result = await m_smevSettingsAdapter.GetSmev3ServiceUri(client, mode).ConfigureAwait(false);
            return result;
        }

        public async Task<X509Certificate2> GetCertificateAsync(KsDbClientAsync client, StoreLocation storeLocation)
        {
            // The store location chosen by the caller is forwarded to the adapter, which returns
            // the certificate.
            X509Certificate2 result = await m_smevSettingsAdapter.GetCertificateAsync(client, storeLocation).ConfigureAwait(false);
            return result;
        }

        public async Task<Smev3ConnectionSettings> LoadSmev3ConnectionSettings(KsDbClientAsync client, Smev3Mode mode)
        {
            // Here mode is required, unlike GetSmev3ServiceUri.
            Smev3ConnectionSettings result = await m_smevSettingsAdapter.LoadSmev3ConnectionSettingsAsync(client, mode).ConfigureAwait(false);
            return result;
        }
    }
}
