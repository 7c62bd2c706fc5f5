namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the KsId list; a plain document list (the list engine of its base).
    /// </summary>
    public class KsIdListAdapter : DocumentListAdapter
    {
#if !NETFRAMEWORK
        public KsIdListAdapter(Abstract.Adapters.IAdapterContext context, DocumentSettingsAdapter documentSettingsAdapter) : base(context, documentSettingsAdapter)
        {
        }
#endif
    }
}
