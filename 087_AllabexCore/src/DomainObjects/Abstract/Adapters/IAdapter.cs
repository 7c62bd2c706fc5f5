namespace Allabex.Core.DomainObjects.Abstract.Adapters
{
    /// <summary>
    /// Marks a server-side adapter: a class whose methods run commands against a data source.
    /// </summary>
    public interface IAdapter
    {
    }
}
