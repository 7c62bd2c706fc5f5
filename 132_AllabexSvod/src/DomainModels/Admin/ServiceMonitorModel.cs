using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the monitor of the services (servers): the list of the records of its entity,
    /// one a server (LINK_SERVER) with the users who may manage it (USER_RIGHTS, their logins).
    /// </summary>
    public class ServiceMonitorModel : BaseDictionaryModel
    {
        public ServiceMonitorModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The servers (the records of the list).</summary>
        public DataTable Tree => Data;
    }
}
