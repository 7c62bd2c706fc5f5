namespace Allabex.Core.Data
{
    /// <summary>
    /// Marks an object that commands return or take as data and that is serialized between the
    /// client and the server.
    /// </summary>
    public interface IDomainObject
    {
    }
}
