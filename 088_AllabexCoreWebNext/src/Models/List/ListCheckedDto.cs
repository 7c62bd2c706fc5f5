using System.Data;

namespace Allabex.Core.WebNext.Models.List;

/// <summary>
/// The checked rows of a kept list.
/// </summary>
public class ListCheckedDto
{
    public DataTable CheckedTable { get; set; }
}
