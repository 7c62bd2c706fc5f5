namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A leaf of the application's trees that menus and tree controls can show: the members of
    /// <see cref="Allabex.Core.ILeafBase{T}"/>.
    /// </summary>
    public interface ILeafBase<T> : Allabex.Core.ILeafBase<T>
    {
    }
}
