/*
 * Newtonsoft.Json maps the camelCase keys named in the attributes onto these properties, and the
 * base class adds a "node" key, so a single JSON body fills both sets of fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.DbAdmin.Dto.Request;

public class DbListCopyDbRequestDto : DbListNodeBranchDataRequestDto
{
    [JsonProperty("dbName")] public string DbName { get; set; }

    [JsonProperty("deleteTempFile")] public bool DeleteTempFile { get; set; }

    [JsonProperty("compression")] public bool Compression { get; set; }

    [JsonProperty("files")] public Dictionary<string, string> Files { get; set; }

    [JsonProperty("backupFilePath")] public string BackupFilePath { get; set; }
}
