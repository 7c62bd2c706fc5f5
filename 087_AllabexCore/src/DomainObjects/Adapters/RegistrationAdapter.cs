using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the registration of users' work with a database, that the document adapters and
    /// the sign-in take on their data source.
    /// </summary>
    public class RegistrationAdapter : BaseAdapter
    {
        public RegistrationAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
