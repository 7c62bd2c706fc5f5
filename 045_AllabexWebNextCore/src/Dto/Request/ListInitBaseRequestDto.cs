using System.Collections.Generic;
using Allabex.WebNext.Core.List;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Opening of a list with the client's state: the list's id on the client, parameters set "on the
    /// fly", the rows checked on the client (JSON array of objects of column values, e.g. [{"link":"5"}]),
    /// the key of the method of "right processing of rows", the filters (JSON array of
    /// {property, value, operator}), how they join ("and" or "or") and the sort.
    /// </summary>
    public class ListInitBaseRequestDto
    {
        public string clientListId { get; set; }

        public Dictionary<string, object> addInitParams { get; set; }

        public string checkedOnClient { get; set; }

        public string rou { get; set; }

        public string filters { get; set; }

        public string filtersUnion { get; set; }

        public DocumentListSorter[] sort { get; set; }
    }
}
