namespace Allabex.Core.DomainObjects.Abstract
{
    /// <summary>
    /// What an update of an outcome hands back to the view that asked for it.
    /// </summary>
    public interface IUpdateResult
    {
    }
}
