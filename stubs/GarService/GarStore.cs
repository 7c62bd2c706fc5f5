// Stands in for the address data behind the outside GAR services: reads the GAR database as 001 loads it
// (addr_obj, adm_hierarchy, mun_hierarchy; the current rows only: isactual = 1 and isactive = 1).
// An address type names the hierarchy an object is looked up in: 1 administrative (adm_hierarchy),
// 2 municipal (mun_hierarchy). An item is the object with its place in that hierarchy:
//   {object_id, object_guid, parent_object_id, name, type_name, level, path, full_name}
// path is the object ids from the top down, dot-separated (as GAR writes a hierarchy path);
// full_name is "type name" of each of them, comma-separated.
using Npgsql;

namespace GarServiceStub;

public sealed class GarStore
{
    private const int HINTS = 20, ITEMS = 100;

    private readonly string m_connectionString;

    public GarStore(string connectionString)
    {
        m_connectionString = connectionString;
    }

    public static string Hierarchy(int addressType) => addressType switch
    {
        1 => "adm_hierarchy",
        2 => "mun_hierarchy",
        _ => null
    };

    /// <summary>
    /// Objects whose own name holds a word of the search string and whose full name holds every word.
    /// </summary>
    public Task<List<Dictionary<string, object>>> HintsAsync(string searchString, int addressType)
    {
        var words = (searchString ?? "").ToLowerInvariant()
            .Split([' ', ',', '.'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0)
            return Task.FromResult(new List<Dictionary<string, object>>());
        return ItemsAsync(addressType, "",
            "select a.objectid from addr_obj a where a.isactual = 1 and a.isactive = 1 and exists (select 1 from unnest(@words) w where position(w in lower(a.name)) > 0)",
            "(select bool_and(position(w in lower(p.full_name)) > 0) from unnest(@words) w)", HINTS,
            new NpgsqlParameter("words", words));
    }

    /// <summary>
    /// Objects of the level below the last object of the path (anywhere, for no path) whose name holds the name part.
    /// </summary>
    public Task<List<Dictionary<string, object>>> ItemsUnderAsync(int addressLevel, int addressType, string namePart, long? parent)
    {
        return ItemsAsync(addressType, Below(parent),
            "select d.objectid from below d join addr_obj a on a.objectid = d.objectid and a.isactual = 1 and a.isactive = 1 where a.level = @level and position(lower(@name) in lower(a.name)) > 0",
            "true", ITEMS,
            new NpgsqlParameter("level", addressLevel.ToString()), new NpgsqlParameter("name", namePart ?? ""), new NpgsqlParameter("parent", (object)parent ?? DBNull.Value));
    }

    public async Task<Dictionary<string, object>> ByIdAsync(long objectId, int addressType) =>
        (await ItemsAsync(addressType, "", "select @id::bigint as objectid", "true", 1, new NpgsqlParameter("id", objectId))).FirstOrDefault();

    public async Task<Dictionary<string, object>> ByGuidAsync(Guid objectGuid, int addressType) =>
        (await ItemsAsync(addressType, "",
            "select a.objectid from addr_obj a where a.objectguid = @guid and a.isactual = 1 and a.isactive = 1", "true", 1,
            new NpgsqlParameter("guid", objectGuid))).FirstOrDefault();

    /// <summary>
    /// The levels of the objects below the object, in order.
    /// </summary>
    public async Task<List<int>> LevelsAsync(long objectId, int addressType)
    {
        var levels = new List<int>();
        await using var connection = new NpgsqlConnection(m_connectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand($"""
            with recursive {Below(objectId).TrimEnd(',', '\n', ' ')}
            select distinct a.level::int from below d
            join addr_obj a on a.objectid = d.objectid and a.isactual = 1 and a.isactive = 1 order by 1
            """.Replace("{hier}", Hierarchy(addressType)), connection);
        command.Parameters.AddWithValue("parent", objectId);
        await using var reader = await command.ExecuteReaderAsync();
        while (await reader.ReadAsync())
            levels.Add(reader.GetInt32(0));
        return levels;
    }

    /// <summary>
    /// The GAR version of the data: the date of its latest change.
    /// </summary>
    public async Task<string> VersionAsync()
    {
        await using var connection = new NpgsqlConnection(m_connectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand("select coalesce(to_char(max(updatedate), 'YYYY.MM.DD'), '') from addr_obj", connection);
        return (string)await command.ExecuteScalarAsync();
    }

    private static string Below(long? parent) => parent == null
        ? "below (objectid) as (select h.objectid from {hier} h where h.isactive = 1),\n"
        : """
          below (objectid) as (
              select h.objectid from {hier} h where h.isactive = 1 and h.parentobjid = @parent
              union
              select h.objectid from {hier} h join below d on h.parentobjid = d.objectid where h.isactive = 1),

          """;

    private async Task<List<Dictionary<string, object>>> ItemsAsync(int addressType, string ctes, string found, string filter, int limit, params NpgsqlParameter[] parameters)
    {
        var sql = $"""
            with recursive {ctes}
            found (objectid) as ({found}),
            up (start, objectid, parentobjid, depth) as (
                select h.objectid, h.objectid, h.parentobjid, 0 from {"{hier}"} h where h.isactive = 1 and h.objectid in (select objectid from found)
                union all
                select up.start, h.objectid, h.parentobjid, up.depth + 1 from {"{hier}"} h join up on h.objectid = up.parentobjid where h.isactive = 1)
            select o.objectid, o.objectguid, p.parentobjid, o.name, o.typename, o.level::int, p.path, p.full_name
            from (select up.start,
                         max(up.parentobjid) filter (where up.depth = 0) as parentobjid,
                         string_agg(up.objectid::text, '.' order by up.depth desc) as path,
                         string_agg(a.typename || ' ' || a.name, ', ' order by up.depth desc) as full_name
                  from up join addr_obj a on a.objectid = up.objectid and a.isactual = 1 and a.isactive = 1
                  group by up.start) p
            join addr_obj o on o.objectid = p.start and o.isactual = 1 and o.isactive = 1
            where {filter}
            order by o.level::int, p.full_name
            limit @limit
            """.Replace("{hier}", Hierarchy(addressType));
        var items = new List<Dictionary<string, object>>();
        await using var connection = new NpgsqlConnection(m_connectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        command.Parameters.AddWithValue("limit", limit);
        await using var reader = await command.ExecuteReaderAsync();
        while (await reader.ReadAsync())
        {
            items.Add(new Dictionary<string, object>
            {
                ["object_id"] = reader.GetInt64(0),
                ["object_guid"] = reader.IsDBNull(1) ? null : reader.GetGuid(1),
                ["parent_object_id"] = reader.IsDBNull(2) ? null : reader.GetInt64(2),
                ["name"] = reader.GetString(3),
                ["type_name"] = reader.IsDBNull(4) ? null : reader.GetString(4),
                ["level"] = reader.GetInt32(5),
                ["path"] = reader.GetString(6),
                ["full_name"] = reader.GetString(7),
            });
        }
        return items;
    }
}
