using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.SMEV.DomainObjects.Adapters.Commands
{
    /// <summary>
    /// Base of the SMEV adapters whose commands work on the data source of their context.
    /// </summary>
    public abstract class CommandAdapter : BaseAdapter
    {
        protected CommandAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
