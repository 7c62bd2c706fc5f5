using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.Core.Security;
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core.BPMN
{
    /// <summary>
    /// The check of the BPMN licence key before routes and dictionaries are exported or imported: the licence server
    /// (087's <see cref="LicenceClient"/>) is asked for the running product, once per client (a grant is kept in the
    /// session storage); a refusal throws with the server's reason. No key exists anywhere: the licence stand-in
    /// refuses every request.
    /// </summary>
    public class BPMNLicenseKeyVerifier
    {
        private const string GRANTED_KEY = "BPMNLicenseKeyGranted";

        private readonly ISessionStorage m_sessionStorage;
        private readonly BPMNAdapter m_bpmnAdapter;

        public BPMNLicenseKeyVerifier(ISessionStorage sessionStorage, BPMNAdapter bpmnAdapter)
        {
            m_sessionStorage = sessionStorage;
            m_bpmnAdapter = bpmnAdapter;
        }

        public async Task Check(UserSession userSession, CancellationToken cancellationToken)
        {
            if (await m_sessionStorage.GetAsync<string>(userSession.ClientId, GRANTED_KEY, cancellationToken) != null)
                return;
            var context = ApplicationContext.Current;
            var reply = await Task.Run(() => LicenceClient.Check((ApplicationContextState.ProjectNumbers)(int)(context?.ProjectNumber ?? ProjectNumbers.Unknown),
                context?.FileVersion), cancellationToken);
            if (!reply.Granted)
                throw new SoftException(reply.Message);
            await m_sessionStorage.PutAsync(userSession.ClientId, GRANTED_KEY, "1", cancellationToken);
        }
    }
}
