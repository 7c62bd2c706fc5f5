using System.Data;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// A view that gives the rows a function works on: the checked rows of its active grid, or all of them.
    /// </summary>
    public interface IActiveDataTable
    {
        DataTable GetActiveTable();
    }
}
