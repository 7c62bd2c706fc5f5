namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// A module's object that checks the integrity of the database the application works with; registered with <see cref="DataIntegrityChechers"/>.
    /// </summary>
    public interface IDataIntegrityChecher
    {
    }
}
