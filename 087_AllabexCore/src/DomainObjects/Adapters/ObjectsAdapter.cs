using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the object registry; the document adapters take it along with their other helpers.
    /// </summary>
    public class ObjectsAdapter : BaseAdapter
    {
        public ObjectsAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
