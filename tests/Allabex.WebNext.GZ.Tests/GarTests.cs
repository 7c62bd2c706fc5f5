/*
 * Runs the host's GAR and GAR-KS address endpoints against a GAR server that reads a small
 * database, seeded once for the whole class. The Gar fixture creates the database, then the
 * server, then the host, and disposes them in reverse order. Every test reuses the host's
 * HttpClient. Going by the expected paths, address type 1 follows adm_hierarchy and type 2 follows
 * mun_hierarchy, so the same street has path 1.5 in one and 1.3.5 in the other.
 */
using GarServiceStub;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The address jobs of 067 (api/gar, api/garks) on the program's host, passed to the GAR services' stand-in
/// (stubs/GarService) over a small GAR database: Moscow with two streets in both hierarchies (the municipal one
/// through a municipal district), and a street of Tver.
/// </summary>
public class GarTests : IClassFixture<GarTests.Gar>
{
    /// <summary>
    /// Shared by every test of the class through IClassFixture, so no test may change the seeded
    /// data.
    /// </summary>
    public sealed class Gar : IAsyncLifetime
    {
        /// <summary>
        /// The GUID of object 5, the street under object 1 that appears in both hierarchies.
        /// </summary>
        public const string LENINA = "00000000-0000-0000-0000-000000000005";
        private TestDatabase m_database;
        private Stub m_stub;
        public TorgiHost Host { get; private set; }

        public async Task InitializeAsync()
        {
            m_database = await TestDatabase.CreateAsync("stubs/GarService/gar.sql");
            // Objects 5 and 8 share a name but sit under different cities (1 and 2). Only the
            // municipal hierarchy places 5 and 6 under object 3. The tests' hints, paths and
            // parent ids all rest on these rows.
            await m_database.ScalarAsync("""
                insert into addr_obj (id, objectid, objectguid, name, typename, level, updatedate, isactual, isactive) values
                  (1, 1, '00000000-0000-0000-0000-000000000001', 'Москва', 'г', '1', '2026-12-01', 1, 1),
                  (2, 2, '00000000-0000-0000-0000-000000000002', 'Тверь', 'г', '1', '2026-12-01', 1, 1),
                  (3, 3, '00000000-0000-0000-0000-000000000003', 'Тверской', 'МО', '3', '2026-12-01', 1, 1),
                  (5, 5, '00000000-0000-0000-0000-000000000005', 'Ленина', 'ул', '8', '2026-12-01', 1, 1),
                  (6, 6, '00000000-0000-0000-0000-000000000006', 'Тверская', 'ул', '8', '2026-12-01', 1, 1),
                  (8, 8, '00000000-0000-0000-0000-000000000008', 'Ленина', 'ул', '8', '2026-12-10', 1, 1);
                insert into adm_hierarchy (id, objectid, parentobjid, isactive) values (1, 1, 0, 1), (2, 2, 0, 1), (5, 5, 1, 1), (6, 6, 1, 1), (8, 8, 2, 1);
                insert into mun_hierarchy (id, objectid, parentobjid, isactive) values (1, 1, 0, 1), (3, 3, 1, 1), (5, 5, 3, 1), (6, 6, 3, 1);
                """);
            // The server and the host share the token gar-token. Both host settings point at the
            // same server, one at its /gar route and one at its /garks route.
            m_stub = await Stub.StartAsync(GarServer.Create, "--Token", "gar-token", "--ConnectionString", m_database.ConnectionString);
            Host = await TorgiHost.StartAsync(null, "--GarServiceSettings:Url=" + m_stub.Url + "/gar", "--GarServiceSettings:Token=gar-token",
                "--GarKsServiceSettings:Url=" + m_stub.Url + "/garks", "--GarKsServiceSettings:Token=gar-token");
        }

        public async Task DisposeAsync()
        {
            // Disposal runs in reverse of creation: the host stops before the server it calls, and
            // the server before its database.
            await Host.DisposeAsync();
            await m_stub.DisposeAsync();
            await m_database.DisposeAsync();
        }
    }

    private readonly HttpClient m_client;

    public GarTests(Gar gar) => m_client = gar.Host.Client;

    /// <summary>
    /// Prefixes api/ and parses the body as JSON. GetStringAsync throws on a non-success status, so
    /// the not-found test calls m_client directly instead.
    /// </summary>
    private async Task<JToken> GetAsync(string path) => JToken.Parse(await m_client.GetStringAsync("api/" + path));

    [Fact]
    public async Task GarHints_AreTheObjectsWhoseAddressHoldsEveryWord()
    {
        // Both words must appear in the address. Object 8, the same-named street under object 2,
        // is therefore excluded, leaving one hint with the administrative path 1.5.
        var hint = Assert.Single(await GetAsync("gar/hints?searchString=ленина москва&addressType=1"));
        Assert.Equal(("г Москва, ул Ленина", "1.5"), ((string)hint["full_name"], (string)hint["path"]));
    }

    [Fact]
    public async Task GarItemById_IsPlacedInTheHierarchyOfTheAddressType()
    {
        Assert.Equal("1.3.5", (string)(await GetAsync("gar/items/id/5?addressType=2"))["path"]);
    }

    [Fact]
    public async Task GarItemByGuid_GivesTheObject()
    {
        Assert.Equal(5, (int)(await GetAsync($"gar/items/guid/{Gar.LENINA}?addressType=1"))["object_id"]);
    }

    [Fact]
    public async Task GarKsHints_ComeWithTheDataVersion()
    {
        var outcome = await GetAsync("garks/hints?searchString=Ленина&addressType=1");
        Assert.Equal(("2026.12.10", "г Москва, ул Ленина", "г Тверь, ул Ленина"),
            ((string)outcome["version"], (string)outcome["data"]![0]!["full_name"], (string)outcome["data"]![1]!["full_name"]));
    }

    [Fact]
    public async Task GarKsItems_AreTheObjectsOfTheLevelUnderThePath()
    {
        // Asking for level 8 under path 1.3 with the name part тверск leaves only object 6. Object
        // 3 also matches the name, but it is level 3.
        var item = Assert.Single((JArray)(await GetAsync("garks/items?addressLevel=8&addressType=2&namePart=тверск&path=1.3"))["data"]);
        Assert.Equal("г Москва, МО Тверской, ул Тверская", (string)item["full_name"]);
    }

    [Fact]
    public async Task GarKsItemByGuid_GivesTheObjectWithItsParent()
    {
        var item = Assert.Single((JArray)(await GetAsync($"garks/items/guid/{Gar.LENINA}?addressType=2"))["data"]);
        // In the municipal hierarchy, object 5's parent is the district object 3 rather than the
        // city.
        Assert.Equal(3, (int)item["parent_object_id"]);
    }

    [Fact]
    public async Task GarKsItemById_ComesAsAOneItemList()
    {
        var item = Assert.Single((JArray)(await GetAsync("garks/items/id/6?addressType=2"))["data"]);
        Assert.Equal("1.3.6", (string)item["path"]);
    }

    [Fact]
    public async Task GarKsLevels_AreTheLevelsBelowTheObject()
    {
        // Below object 1 in the municipal hierarchy lie the district's level 3 and the streets'
        // level 8.
        Assert.Equal([3, 8], (await GetAsync("garks/levels?objectId=1&addressType=2"))["data"]!.Values<int>());
    }

    [Fact]
    public async Task GarKsItemByGuid_NotFound_FailsTheRequest()
    {
        // This GUID is not in addr_obj, and the expected answer is status 500.
        var response = await m_client.GetAsync("api/garks/items/guid/00000000-0000-0000-0000-000000000009?addressType=1");
        Assert.Equal(500, (int)response.StatusCode);
    }
}
