/*
 * Runs the address service end to end: HTTP queries through the fixture's client, and the loaders
 * against PostgreSQL. Every test shares one FiasFixture and reads its client, web factory,
 * connection strings and folder roots from it. Query tests parse the JSON body and check single
 * fields. Load tests build zip archives of XML files, run the job or LoadData directly, then check
 * the tables with SQL and the result through the API. Tests that change shared options set them
 * back in finally, and tests that need a blank database create it under a random name and drop it
 * afterwards.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json.Nodes;
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Formats;
using Allabex.ServiceFias.Options;
using Allabex.ServiceFias.UpdateData;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static Allabex.ServiceFias.Tests.FiasFixture;

namespace Allabex.ServiceFias.Tests;

/// <summary>
/// The "fias" collection runs these tests one after another over a single fixture, so a shared
/// option switched off in one test must not be seen by another test running at the same time.
/// </summary>
[Collection("fias")]
public class ServiceFiasTests(FiasFixture fx)
{
    /// <summary>
    /// GetStringAsync throws on a non-success status, so tests that expect an error or an empty
    /// status code call GetAsync instead of this helper.
    /// </summary>
    private async Task<JsonNode> Get(string url) => JsonNode.Parse(await fx.Client.GetStringAsync(url))!;

    /// <summary>
    /// Assert.Single requires exactly one object of each level in the test data, and the formal
    /// name identifies which one came back.
    /// </summary>
    [Theory]
    [InlineData("GetRegions", "regions", 1, "Москва")]
    [InlineData("GetAreas", "areas", 3, "Тестовый")]
    [InlineData("GetCitys", "citys", 4, "Зеленоград")]
    [InlineData("GetPlaces", "places", 6, "Внуково")]
    [InlineData("GetStreets", "streets", 7, "Ленина")]
    public async Task LevelList_ReturnsActiveObjectsOfItsLevel(string controller, string list, int level, string name)
    {
        var json = await Get($"api/{controller}?size=10&index=0");
        var item = Assert.Single(json[list]!.AsArray())!;
        Assert.Equal(level, (int)item["aoLevel"]!);
        Assert.Equal(name, (string)item["formalName"]);
        // Every list answer also carries the service version string.
        Assert.Equal("1.0.1", (string)json["version"]);
    }

    /// <summary>
    /// strong=1 matches the whole name regardless of case, so "ЛЕНИНА" finds "Ленина"; strong=0
    /// matches part of the name, so "лен" finds it too.
    /// </summary>
    [Theory]
    [InlineData("ЛЕНИНА", 1)]
    [InlineData("лен", 0)]
    public async Task GetAdrObjectElement_FindsFiasStreetByExactOrPartName(string name, int strong)
    {
        var json = await Get($"api/GetAdrObjectElement?level=7&name={Uri.EscapeDataString(name)}&strong={strong}");
        Assert.Equal(1, (int)json["totalRecords"]!);
        var street = json["objects"]![0]!;
        Assert.Equal("Ленина", (string)street["formalName"]);
        Assert.Equal("Улица", (string)street["longTypeName"]);
    }

    // an object not found by its OKATO is looked up by its KLADR code, then by its name
    [Fact]
    public async Task GetAdrObjectElement_FallsBackFromOkatoToKladrAndName()
    {
        // OKATO 0 matches nothing, so KLADR code 77000000000123 picks the street G(17).
        Assert.Equal(G(17), (string)(await Get("api/GetAdrObjectElement?level=7&okato=0&kladr=77000000000123"))["objects"]![0]!["aoGuid"]);
        // The house level has no KLADR code here, so the search falls back to the name "5" under
        // the street G(17) and returns G(31).
        Assert.Equal(G(31), (string)(await Get($"api/GetAdrObjectElement?level=10&okato=0&name=5&strong=1&parentGuid={G(17)}"))["objects"]![0]!["aoGuid"]);
    }

    [Fact]
    public async Task GetHouses_ListsHousesOfStreet()
    {
        // The street G(17) has two houses, and they come back in the order "5", "5а".
        var json = await Get($"api/GetHouses?size=10&parentGuid={G(17)}");
        Assert.Equal(2, (int)json["totalRecords"]!);
        Assert.Equal(["5", "5а"], json["houses"]!.AsArray().Select(h => (string)h!["houseNum"]));
        Assert.Equal("Дом", (string)json["houses"]![0]!["estStatus"]!["name"]);
    }

    [Theory]
    [InlineData(null, "5")]
    [InlineData("корпус а", "5а")] // a letter building is glued to the number
    public async Task GetHousesElement_FindsHouseByNumber(string buildNum, string houseNum)
    {
        // buildNum is added only when a row gives one; without it, the plain house "5" is found.
        var json = await Get($"api/GetHousesElement?houseNum=5&parentGuid={G(17)}" + (buildNum == null ? "" : "&buildNum=" + Uri.EscapeDataString(buildNum)));
        Assert.Equal(houseNum, (string)json["houses"]![0]!["houseNum"]);
    }

    // a look-up that matches nothing (a building word without a number, a missing flat) gives no record
    [Fact]
    public async Task ElementLookups_MatchingNothing_GiveNoRecord()
    {
        var house = await Get($"api/GetHousesElement?houseNum=5&buildNum={Uri.EscapeDataString("корпус")}&parentGuid={G(17)}");
        Assert.Equal(0, (int)house["totalRecords"]!);
        Assert.Empty(house["houses"]!.AsArray());
        // Flat 99 does not exist in house G(31); like the house case above, the answer is a normal
        // page with totalRecords 0 and an empty array.
        var room = await Get($"api/GetRoomsElement?flatNumber=99&parentGuid={G(31)}");
        Assert.Equal(0, (int)room["totalRecords"]!);
        Assert.Empty(room["rooms"]!.AsArray());
    }

    // a query that fails (here on a negative page) answers an error, not an empty page
    [Fact]
    public async Task LevelList_FailingQuery_AnswersAnError()
    {
        // GetAsync is used because the failure must show up as a 500 status code, which Get would
        // turn into an exception.
        Assert.Equal(HttpStatusCode.InternalServerError, (await fx.Client.GetAsync("api/GetAreas?size=10&index=-1")).StatusCode);
    }

    [Fact]
    public async Task GetRoomsAndRoomsElement_FindFlatOfHouse()
    {
        var list = await Get($"api/GetRooms?size=10&parentGuid={G(31)}");
        Assert.Equal("кв.", (string)list["rooms"]![0]!["flatType"]!["shortName"]);
        var element = await Get($"api/GetRoomsElement?flatNumber=7&parentGuid={G(31)}");
        Assert.Equal(G(51), (string)element["rooms"]![0]!["aoGuid"]);
    }

    /// <summary>
    /// The -1 row stands for an id that is not a GUID. Its message still arrives as a normal JSON
    /// address field, because Get would throw on an error status.
    /// </summary>
    [Theory]
    [InlineData(51, "101001, Москва г, Ленина ул, Дом 5, кв. 7")] // a room leads to its house and street
    [InlineData(-1, "Идентификатор адреса невозможно привести к типу System.Guid")]
    public async Task Address_BuildsFullAddressText(int guid, string address)
    {
        // A negative number selects the literal "not-a-guid"; any other number is passed through
        // G.
        var json = await Get("api/Address/" + (guid < 0 ? "not-a-guid" : G(guid)));
        Assert.Equal(address, (string)json["address"]);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("test:wrong")]
    public async Task Api_RejectsMissingOrWrongCredentials(string credentials)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, "api/GetRegions");
        // A null row sends no Authorization header at all; otherwise the "user:password" text is
        // Base64-encoded into a Basic header.
        request.Headers.Authorization = credentials == null ? null : new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(credentials)));
        // A fresh client from the factory sends only the header set on this request.
        var client = fx.Factory.CreateClient();
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.SendAsync(request)).StatusCode);
        // The same client, without credentials, still gets OK from Version, so that endpoint is
        // open while GetRegions is not.
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/Version")).StatusCode);
    }

    [Fact]
    public async Task Api_WithOptionOff_AnswersLoadingModeOnly()
    {
        // OptionAPI is static and shared by every test in the collection, so the finally block
        // below must turn it back on.
        ParametersConfig.Options.OptionAPI = false;
        try
        {
            // With the option off, Address still answers, but with a loading-mode message in the
            // address field, while list endpoints answer 204.
            Assert.Equal("Сервис работает в режиме загрузки информации", (string)(await Get("api/Address/" + G(51)))["address"]);
            Assert.Equal(HttpStatusCode.NoContent, (await fx.Client.GetAsync("api/GetRegions")).StatusCode);
        }
        finally
        {
            ParametersConfig.Options.OptionAPI = true;
        }
    }

    /// <summary>
    /// Derives every id from one number: Obj(2, ...) gives ID 2, OBJECTID 200 and OBJECTGUID
    /// G(200). The hierarchy items and the assertions refer to objects through these derived
    /// values.
    /// </summary>
    private static string Obj(int id, string name, string type, int level) =>
        $"<OBJECT ID=\"{id}\" OBJECTID=\"{id * 100}\" OBJECTGUID=\"{G(id * 100)}\" CHANGEID=\"{id}\" NAME=\"{name}\" TYPENAME=\"{type}\" LEVEL=\"{level}\" OPERTYPEID=\"1\" " +
        "UPDATEDATE=\"2024-01-01\" STARTDATE=\"2024-01-01\" ENDDATE=\"2079-06-06\" ISACTUAL=\"1\" ISACTIVE=\"1\" />";

    /// <summary>
    /// The full archive loads first and the delta second, both through the fixture's update job
    /// reading the stub root.
    /// </summary>
    [Fact]
    public async Task LoadFiasJob_LoadsGarFullThenDeltaFromUpdateService()
    {
        // One object type maps level 8 "ул" to "Улица"; region folder 77 holds the city (object
        // 100) and the street (object 200); the hierarchy makes 200 a child of 100.
        Zip(Path.Combine(fx.StubRoot, "20240101_gar_xml.zip"),
            ("AS_ADDR_OBJ_TYPES_20240101_1.XML", "<ADDRESSOBJECTTYPES><ADDRESSOBJECTTYPE ID=\"1\" LEVEL=\"8\" SHORTNAME=\"ул\" NAME=\"Улица\" ISACTIVE=\"true\" /></ADDRESSOBJECTTYPES>"),
            ("77/AS_ADDR_OBJ_20240101_2.XML", "<ADDRESSOBJECTS>" + Obj(1, "Москва", "г", 1) + Obj(2, "Ленина", "ул", 8) + "</ADDRESSOBJECTS>"),
            ("77/AS_ADM_HIERARCHY_20240101_3.XML", "<ITEMS><ITEM ID=\"1\" OBJECTID=\"100\" PARENTOBJID=\"0\" REGIONCODE=\"77\" ISACTIVE=\"1\" />" +
                "<ITEM ID=\"2\" OBJECTID=\"200\" PARENTOBJID=\"100\" REGIONCODE=\"77\" PLANCODE=\"0001\" ISACTIVE=\"1\" /></ITEMS>"));
        // The number passed in is the archive version the job is to pick up.
        await fx.RunJobAsync(20240101);
        var json = await Get("api/GetAdrObjectElement?useGar=1&level=8&strong=1&name=" + Uri.EscapeDataString("ленина"));
        // useGar=1 queries the GAR database; the street's parentGuid is G(100), taken from
        // PARENTOBJID 100 in the hierarchy.
        Assert.Equal(G(100), (string)json["objects"]![0]!["parentGuid"]);
        Assert.Equal("Улица", (string)json["objects"]![0]!["longTypeName"]);
        // The street's regionid column holds 100, the OBJECTID of the level-1 object above it.
        Assert.Equal(100L, Convert.ToInt64(Scalar(fx.GarCs, "select regionid from addr_obj where id = 2")));

        // The delta repeats object 2 under a new name, so the same OBJECTGUID G(200) must now be
        // found as "Толстого".
        Zip(Path.Combine(fx.StubRoot, "20240102_gar_delta_xml.zip"),
            ("77/AS_ADDR_OBJ_20240102_4.XML", "<ADDRESSOBJECTS>" + Obj(2, "Толстого", "ул", 8) + "</ADDRESSOBJECTS>"));
        await fx.RunJobAsync(20240102);
        json = await Get("api/GetAdrObjectElement?useGar=1&level=8&strong=1&name=" + Uri.EscapeDataString("толстого"));
        Assert.Equal(G(200), (string)json["objects"]![0]!["aoGuid"]);

        // ФИАС has no archives on the service, so its database keeps no version and logs the finished run.
        var state = await fx.Factory.CreateClient().GetStringAsync("api/State");
        Assert.Contains("Обновление БД завершено", state);
    }

    [Fact]
    public async Task FiasFullLoad_ReAddsTheKeysOfTheShippedSchemaWithItsIndexes()
    {
        await using var db = DataProvider.GetDbClient(fx.FiasCs);
        // An empty file list and a full load on the FIAS database should leave the schema's
        // primary key and GUID index in place.
        await fx.Factory.Services.GetRequiredService<LoadXml>().LoadingServerAsync(db, new FiasFormat(), () => [], true, default);
        // Both names must appear in pg_indexes, so the count is exactly 2.
        Assert.Equal(2L, Scalar(fx.FiasCs, "select count(*) from pg_indexes where indexname in ('pk_addrobj', 'ix_addrobj_aoguid')"));
    }

    [Fact]
    public async Task LoadFromLocalDirectory_DeletesArchivesNotNewerThanDatabase()
    {
        var dir = Directory.CreateDirectory(Path.Combine(fx.Root, "tossed")).FullName;
        // This archive's version is older than the VersionID given in HistoryInfo, so it is not
        // loaded and is removed from the folder.
        var stale = Path.Combine(dir, "20231231_gar_delta_xml.zip");
        Zip(stale, ("77/AS_ADDR_OBJ_20231231_5.XML", "<ADDRESSOBJECTS />"));
        await using var db = DataProvider.GetDbClient(fx.GarCs);
        await fx.Factory.Services.GetRequiredService<LoadData>()
            .LoadFromLocalDirectoryAsync(new GarFormat(), db, new HistoryInfo { VersionID = 20240101 }, dir, default);
        Assert.False(File.Exists(stale));
    }

    // With LoadingDataExtract the archive is unpacked first; with CodeRegions only the listed regions' folders are loaded.
    [Fact]
    public async Task ExtractedLoad_TakesTheConfiguredRegions_HouseAndFlatMissedByOkatoAreFoundByKladr()
    {
        // Eight hex characters of a new GUID give each run its own database name.
        var name = "gar_regions_" + Guid.NewGuid().ToString("N")[..8];
        var cs = $"Host=127.0.0.1;Database={name};Username=postgres;Password=postgres";
        // The database is created through the maintenance database "postgres" with pooling off, so
        // no idle connection stays open afterwards.
        Scalar(cs.Replace(name, "postgres") + ";Pooling=false", $"create database {name}");
        // Builds the GAR tables in the new, empty database before anything is loaded.
        CreateStructure.Create(cs);
        var dir = Directory.CreateDirectory(Path.Combine(fx.Root, "regions")).FullName;
        // The archive holds folders 77 and 78, but only 78 is configured. The house and flat
        // params carry the codes the KLADR look-ups use later.
        Zip(Path.Combine(dir, "20231215_gar_xml.zip"),
            ("77/AS_ADDR_OBJ_20231215_6.XML", "<ADDRESSOBJECTS>" + Obj(7, "Чехова", "ул", 8) + "</ADDRESSOBJECTS>"),
            ("78/AS_ADDR_OBJ_20231215_7.XML", "<ADDRESSOBJECTS>" + Obj(8, "Пушкина", "ул", 8) + "</ADDRESSOBJECTS>"),
            ("78/AS_HOUSES_20231215_8.XML", $"<HOUSES><HOUSE ID=\"9\" OBJECTID=\"900\" OBJECTGUID=\"{G(900)}\" HOUSENUM=\"5\" ISACTUAL=\"1\" ISACTIVE=\"1\" /></HOUSES>"),
            ("78/AS_HOUSES_PARAMS_20231215_9.XML", "<PARAMS><PARAM ID=\"1\" OBJECTID=\"900\" TYPEID=\"10\" VALUE=\"7800000000001\" /></PARAMS>"),
            ("78/AS_APARTMENTS_20231215_11.XML", $"<APARTMENTS><APARTMENT ID=\"10\" OBJECTID=\"1000\" OBJECTGUID=\"{G(1000)}\" NUMBER=\"7\" ISACTUAL=\"1\" ISACTIVE=\"1\" /></APARTMENTS>"),
            ("78/AS_APARTMENTS_PARAMS_20231215_12.XML", "<PARAMS><PARAM ID=\"2\" OBJECTID=\"1000\" TYPEID=\"10\" VALUE=\"7800000000002\" /></PARAMS>"),
            ("78/AS_ADM_HIERARCHY_20231215_10.XML", "<ITEMS><ITEM ID=\"9\" OBJECTID=\"900\" PARENTOBJID=\"800\" REGIONCODE=\"78\" ISACTIVE=\"1\" />" +
                "<ITEM ID=\"10\" OBJECTID=\"1000\" PARENTOBJID=\"900\" REGIONCODE=\"78\" ISACTIVE=\"1\" /></ITEMS>"));
        // The options object is changed in place and its previous values are set back in finally.
        var options = fx.Factory.Services.GetRequiredService<ServiceFiasOptions>();
        (options.LoadingDataExtract, options.CodeRegions) = (true, "78");
        try
        {
            await using (var db = DataProvider.GetDbClient(cs))
                await fx.Factory.Services.GetRequiredService<LoadData>().LoadFromLocalDirectoryAsync(new GarFormat(), db, new HistoryInfo(), dir, default);
            // Only the street from folder 78 is loaded, so string_agg returns one name.
            Assert.Equal("Пушкина", Scalar(cs, "select string_agg(name, ',') from addr_obj"));
            // The history table records the version taken from the archive name.
            Assert.Equal(20231215, Convert.ToInt32(Scalar(cs, "select max(versionid) from history")));
            // After the load, neither the archive nor its unpacked files are left in the folder.
            Assert.Empty(Directory.GetFileSystemEntries(dir));
            // a house or a flat not found by its OKATO is looked up by its KLADR code
            options.Gar.ConnectionString = cs;
            // OKATO 40000000000 matches no house, so the KLADR value from the house params finds
            // G(900); the flat below is found the same way.
            var house = await Get("api/GetAdrObjectElement?useGar=1&level=10&okato=40000000000&kladr=7800000000001");
            Assert.Equal(G(900), (string)house["objects"]![0]!["aoGuid"]);
            var flat = await Get("api/GetAdrObjectElement?useGar=1&level=11&okato=40000000000&kladr=7800000000002");
            Assert.Equal(G(1000), (string)flat["objects"]![0]!["aoGuid"]);
        }
        finally
        {
            (options.LoadingDataExtract, options.CodeRegions, options.Gar.ConnectionString) = (false, "", fx.GarCs);
            // Pooled connections to the database are dropped before it is deleted.
            Npgsql.NpgsqlConnection.ClearAllPools();
            Scalar(cs.Replace(name, "postgres") + ";Pooling=false", $"drop database {name} with (force)");
        }
    }

    // Mix mode loads the offline folder first, then asks the service only for versions newer than the database then has.
    [Fact]
    public async Task MixLoad_AsksTheServiceOnlyForVersionsNewerThanTheLocalLoad()
    {
        var name = "gar_mix_" + Guid.NewGuid().ToString("N")[..8];
        var cs = $"Host=127.0.0.1;Database={name};Username=postgres;Password=postgres";
        Scalar(cs.Replace(name, "postgres") + ";Pooling=false", $"create database {name}");
        CreateStructure.Create(cs);
        // tossed is the offline folder loaded first; served is the root the stub update service
        // lists from.
        var (tossed, served) = (Path.Combine(fx.Root, "mix", "tossed"), Path.Combine(fx.Root, "mix", "served"));
        Directory.CreateDirectory(tossed);
        Zip(Path.Combine(tossed, "20240105_gar_xml.zip"), ("77/AS_ADDR_OBJ_20240105_1.XML", "<ADDRESSOBJECTS>" + Obj(7, "Чехова", "ул", 8) + "</ADDRESSOBJECTS>"));
        // Port 0 lets the stub listen on a free port, which is then read back from stub.Urls.
        await using var stub = NalogFiasServiceStub.StubServer.Create(["--Root", served, "--Port", "0"]);
        // The service also lists the same version as the offline folder, so it must not be loaded
        // a second time.
        File.Copy(Path.Combine(tossed, "20240105_gar_xml.zip"), Path.Combine(served, "20240105_gar_xml.zip"));
        await stub.StartAsync();
        // These options are new rather than the host's singleton, so nothing needs restoring
        // afterwards.
        var options = new ServiceFiasOptions { NalogFiasServiceUrl = stub.Urls.First() + "/" };
        (options.Gar.ConnectionString, options.Gar.UpdateLoadMode) = (cs, UpdateLoadMode.Mix);
        (options.Gar.UpdatePaths.TossedFiles, options.Gar.UpdatePaths.FileArchive) = (tossed, Path.Combine(fx.Root, "mix", "gar_xml.zip"));
        try
        {
            // ActivatorUtilities builds LoadData from the host's services, but with these options
            // and this update service.
            await ActivatorUtilities.CreateInstance<LoadData>(fx.Factory.Services, options, new NalogFiasService(options)).StartAsync(FiasType.Gar, default);
            // One history row and one addr_obj row show the served copy of the same version was
            // skipped.
            Assert.Equal(1L, Scalar(cs, "select count(*) from history where versionid = 20240105"));
            Assert.Equal(1L, Scalar(cs, "select count(*) from addr_obj"));
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            Scalar(cs.Replace(name, "postgres") + ";Pooling=false", $"drop database {name} with (force)");
        }
    }

    // A delta the service lists but fails to hand out stops the run: the later delta is not applied on top of the missing one.
    [Fact]
    public async Task ServiceLoad_DeltaFailingToDownload_LeavesTheLaterDeltas()
    {
        var name = "gar_gap_" + Guid.NewGuid().ToString("N")[..8];
        var cs = $"Host=127.0.0.1;Database={name};Username=postgres;Password=postgres";
        Scalar(cs.Replace(name, "postgres") + ";Pooling=false", $"create database {name}");
        CreateStructure.Create(cs);
        var (tossed, served) = (Path.Combine(fx.Root, "gap", "tossed"), Path.Combine(fx.Root, "gap", "served"));
        Directory.CreateDirectory(tossed);
        Zip(Path.Combine(tossed, "20240105_gar_xml.zip"), ("77/AS_ADDR_OBJ_20240105_1.XML", "<ADDRESSOBJECTS>" + Obj(7, "Чехова", "ул", 8) + "</ADDRESSOBJECTS>"));
        Directory.CreateDirectory(served);
        File.Copy(Path.Combine(tossed, "20240105_gar_xml.zip"), Path.Combine(served, "20240105_gar_xml.zip"));
        // The symbolic link points to a missing file, so the service lists this delta but cannot
        // hand it out.
        File.CreateSymbolicLink(Path.Combine(served, "20240106_gar_delta_xml.zip"), Path.Combine(served, "gone.zip"));
        // This later delta renames object 7 and must not be applied once the earlier delta has
        // failed.
        Zip(Path.Combine(served, "20240107_gar_delta_xml.zip"), ("77/AS_ADDR_OBJ_20240107_2.XML", "<ADDRESSOBJECTS>" + Obj(7, "Толстого", "ул", 8) + "</ADDRESSOBJECTS>"));
        await using var stub = NalogFiasServiceStub.StubServer.Create(["--Root", served, "--Port", "0"]);
        await stub.StartAsync();
        var options = new ServiceFiasOptions { NalogFiasServiceUrl = stub.Urls.First() + "/" };
        (options.Gar.ConnectionString, options.Gar.UpdateLoadMode) = (cs, UpdateLoadMode.Mix);
        (options.Gar.UpdatePaths.TossedFiles, options.Gar.UpdatePaths.FileArchive) = (tossed, Path.Combine(fx.Root, "gap", "gar_xml.zip"));
        try
        {
            await ActivatorUtilities.CreateInstance<LoadData>(fx.Factory.Services, options, new NalogFiasService(options)).StartAsync(FiasType.Gar, default);
            // The version stays at the full load's, and the name below stays "Чехова".
            Assert.Equal(20240105, Convert.ToInt32(Scalar(cs, "select max(versionid) from history")));
            Assert.Equal("Чехова", Scalar(cs, "select string_agg(name, ',') from addr_obj"));
        }
        finally
        {
            Npgsql.NpgsqlConnection.ClearAllPools();
            Scalar(cs.Replace(name, "postgres") + ";Pooling=false", $"drop database {name} with (force)");
        }
    }
}
