using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Reports.DomainObjects.Adapters
{
    /// <summary>
    /// Server side of the report layouts' (makets') settings, the adapter of the layout controllers
    /// (ReportMaketBaseController); its callers use the base's operations only.
    /// </summary>
    public class MaketSettingsAdapter : BaseAdapter
    {
        public MaketSettingsAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
