using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The adapter of the objects' settings that the access adapters of the parts are made with.
    /// </summary>
    public class BaseObjSettingsAdapter : BaseAdapter
    {
        public BaseObjSettingsAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
