namespace Allabex.Middlewares
{
    /// <summary>
    /// Per-request access to the user's session, as the shared middlewares know it; each web core
    /// extends it with its own session type.
    /// </summary>
    public interface IBaseUserSessionAccessor
    {
    }
}
