namespace Allabex.SqlAdministrator.Resources
{
    /// <summary>
    /// Marks the resources assembly of the SQL administrator: its files are embedded under this
    /// class's namespace (the syntax modes of the query editor under "Syntax").
    /// </summary>
    public class ResourcesClass
    {
    }
}
