using System.Data;

namespace Allabex.Core.DomainObjects.Adapters.ListQueries
{
    /// <summary>
    /// The command a list adapter loads its list by, in place of the list procedure of the list's
    /// object (dbo.sys_objects.list_proc).
    /// </summary>
    public class ListQuery
    {
        public ListQuery()
        {
        }

        public ListQuery(string commandText, CommandType commandType = CommandType.StoredProcedure)
        {
            CommandText = commandText;
            CommandType = commandType;
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; } = CommandType.StoredProcedure;
    }
}
