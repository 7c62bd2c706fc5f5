using Allabex.Core.WebNext.Models.List;

namespace Allabex.Core.WebNext.Controllers.Lists.Dto;

/// <summary>
/// Request to open a list: the key the client keeps it under, the rows it has checked (JSON array of
/// objects of column values, e.g. [{"link":"5"}]), its filters (JSON array of {property, value, operator}),
/// how they join ("and" or "or") and the sort.
/// </summary>
public class ListInitBaseRequestDto
{
    public string clientListId { get; set; }

    /// <summary>
    /// Parameters [name, value] the client sets for the load "on the fly".
    /// </summary>
    public Dictionary<string, object> addInitParams { get; set; }

    public string checkedOnClient { get; set; }

    /// <summary>
    /// Key of the method of "right processing of rows".
    /// </summary>
    public string rou { get; set; }

    public string filters { get; set; }

    public string filtersUnion { get; set; }

    public DocumentListSorter[] sort { get; set; }
}
