using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the users' authorization manager that the users' administration is made with.
    /// </summary>
    public class AuthorizationManagerAdapter : BaseAdapter
    {
        public AuthorizationManagerAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
