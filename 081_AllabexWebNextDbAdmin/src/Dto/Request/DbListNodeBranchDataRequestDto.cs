/*
 * Base request whose one JSON field, "node", is deserialized into a SqlAdminParam; derived
 * requests add their own fields beside it.
 */
using Allabex.WebNext.DbAdmin.Models;
using Newtonsoft.Json;

namespace Allabex.WebNext.DbAdmin.Dto.Request;

public class DbListNodeBranchDataRequestDto
{
    [JsonProperty("node")] public SqlAdminParam Node { get; set; }
}
