using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the users' tree of the administration, whose records the web core's UsersTree controller opens
    /// through the document provider.
    /// </summary>
    public class UsersTreeAdapter : BaseAdapter
    {
        public UsersTreeAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
