// Stands in for the storage of the outside gRPC file storage service: each file is kept as
// ID.data with its description in ID.json.
using Newtonsoft.Json;

namespace StorageServiceStub;

public class FolderStorage
{
    public FolderStorage(string root, string token)
    {
        Root = Directory.CreateDirectory(root).FullName;
        Token = token;
    }

    public string Root { get; }

    /// <summary>
    /// The Authorization value calls must carry; empty or null lets every call in.
    /// </summary>
    public string Token { get; }

    public string DataPath(string id) => Path.Combine(Root, id + ".data");

    private string InfoPath(string id) => Path.Combine(Root, id + ".json");

    /// <summary>
    /// Only plain ids made by this storage are looked up, so a link cannot reach outside the folder.
    /// </summary>
    public bool Exists(string id) => IsId(id) && File.Exists(DataPath(id));

    public Storage.Common.FileInfo ReadInfo(string id) =>
        JsonConvert.DeserializeObject<Storage.Common.FileInfo>(File.ReadAllText(InfoPath(id)));

    public void WriteInfo(string id, Storage.Common.FileInfo info) =>
        File.WriteAllText(InfoPath(id), JsonConvert.SerializeObject(info));

    public bool Delete(string id)
    {
        if (!Exists(id))
        {
            return false;
        }
        File.Delete(DataPath(id));
        File.Delete(InfoPath(id));
        return true;
    }

    private static bool IsId(string id) => Guid.TryParseExact(id ?? "", "N", out _);
}
