namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// A module's object that checks that the modules of the application can work in its environment (run after login); registered with <see cref="AppEnvironmentChechers"/>.
    /// </summary>
    public interface IAppEnvironmentChecher
    {
    }
}
