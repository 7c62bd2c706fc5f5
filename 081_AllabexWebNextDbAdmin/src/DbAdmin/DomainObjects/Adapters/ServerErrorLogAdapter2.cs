namespace Allabex.DbAdmin.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter of the server error log, which DbAdminModule registers; no part calls a member of it.
    /// </summary>
    public class ServerErrorLogAdapter2
    {
    }
}
