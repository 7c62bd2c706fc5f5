/*
 * Loads address archives from a local folder into throwaway PostgreSQL databases and checks the
 * result through the service's HTTP API. The first two tests each create their own database, point
 * the shared options at it for their API calls, and in finally restore the fixture's connection
 * string and drop the database. The fixture supplies the running service, the HTTP client, and the
 * Zip, Scalar and G helpers. The last test runs a ФИАС load with no files over the fixture's own
 * database and collects any logged errors.
 */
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
/// Joins the "fias" collection, so these tests share one FiasFixture with the other classes of that
/// collection and run one after another.
/// </summary>
[Collection("fias")]
public class FiasArchiveLoadTests(FiasFixture fx)
{
    // a ФИАС full archive from the offline folder fills addrobj, a delta then updates it, and api/Version names the version loaded
    [Fact]
    public async Task FiasFullArchive_LoadsAddressObjects_VersionTellsIt()
    {
        // Eight hex characters of a new Guid keep the name unique, e.g. "fias_full_3f9a1c0b".
        var name = "fias_full_" + Guid.NewGuid().ToString("N")[..8];
        var cs = $"Host=127.0.0.1;Database={name};Username=postgres;Password=postgres";
        // Swaps the database name for "postgres", so this database can be created and dropped from
        // outside it; Pooling=false keeps that connection out of the pool.
        var admin = cs.Replace(name, "postgres") + ";Pooling=false";
        Scalar(admin, $"create database {name}");
        // The running service's options object; changing it below changes which database the
        // service reads.
        var options = fx.Factory.Services.GetRequiredService<ServiceFiasOptions>();
        try
        {
            // fias.sql builds the ФИАС tables, and CreateStructure then adds the service's own
            // tables.
            Scalar(cs, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "fias.sql")));
            CreateStructure.Create(cs);
            var dir = Directory.CreateDirectory(Path.Combine(fx.Root, "fias-offline")).FullName;
            // The version that api/Version reports at the end matches the number at the head of
            // the delta archive's name, not this one.
            Zip(Path.Combine(dir, "20240301_fias_xml.zip"),
                ("77/AS_ADDROBJ_20240301_1.XML", $"<AddressObjects><Object AOID=\"{G(901)}\" AOGUID=\"{G(902)}\" REGIONCODE=\"77\" FORMALNAME=\"Арбат\" " +
                    "OFFNAME=\"Арбат\" SHORTNAME=\"ул\" AOLEVEL=\"7\" UPDATEDATE=\"2024-03-01\" ACTSTATUS=\"1\" /></AddressObjects>"));
            // The first load starts from an empty HistoryInfo.
            await using (var db = DataProvider.GetDbClient(cs))
                await fx.Factory.Services.GetRequiredService<LoadData>().LoadFromLocalDirectoryAsync(new FiasFormat(), db, new HistoryInfo(), dir, default);
            // string_agg joins every formalname, so one row gives "Арбат" while two rows would
            // give "Арбат,Новый Арбат".
            Assert.Equal("Арбат", Scalar(cs, "select string_agg(formalname, ',') from addrobj"));
            Zip(Path.Combine(dir, "20240302_fias_delta_xml.zip"),
                ("77/AS_ADDROBJ_20240302_2.XML", $"<AddressObjects><Object AOID=\"{G(901)}\" AOGUID=\"{G(902)}\" REGIONCODE=\"77\" FORMALNAME=\"Новый Арбат\" " +
                    "OFFNAME=\"Новый Арбат\" SHORTNAME=\"ул\" AOLEVEL=\"7\" UPDATEDATE=\"2024-03-02\" ACTSTATUS=\"1\" /></AddressObjects>"));
            // This load gets the history written by the first one; the delta row has the same
            // AOID, and the next assert finds a single, new name.
            await using (var db = DataProvider.GetDbClient(cs))
                await fx.Factory.Services.GetRequiredService<LoadData>().LoadFromLocalDirectoryAsync(new FiasFormat(), db, await History.GetHistoryInfoAsync(db, default), dir, default);
            Assert.Equal("Новый Арбат", Scalar(cs, "select string_agg(formalname, ',') from addrobj"));
            // Only now is the service pointed at this database, for the api/Version call.
            options.Fias.ConnectionString = cs;
            var version = JsonNode.Parse(await fx.Factory.CreateClient().GetStringAsync("api/Version"))!;
            Assert.Equal("версия 20240302 БД ФИАС от 02.03.2024", (string)version["versionBD"]);
        }
        finally
        {
            // Restored whatever happens, because the options object is shared with the other
            // tests.
            options.Fias.ConnectionString = fx.FiasCs;
            // Closes pooled connections to this database before it is dropped.
            Npgsql.NpgsqlConnection.ClearAllPools();
            Scalar(admin, $"drop database {name} with (force)");
        }
    }

    // a ГАР flat of a loaded archive is found by its number under its house, with its type and postal code
    [Fact]
    public async Task GarFlat_FoundByNumberUnderItsHouse()
    {
        var name = "gar_flat_" + Guid.NewGuid().ToString("N")[..8];
        var cs = $"Host=127.0.0.1;Database={name};Username=postgres;Password=postgres";
        var admin = cs.Replace(name, "postgres") + ";Pooling=false";
        Scalar(admin, $"create database {name}");
        var options = fx.Factory.Services.GetRequiredService<ServiceFiasOptions>();
        try
        {
            // Unlike the ФИАС test, fias.sql is not run; only CreateStructure runs before the
            // load.
            CreateStructure.Create(cs);
            var dir = Directory.CreateDirectory(Path.Combine(fx.Root, "gar-flat")).FullName;
            // The flat (OBJECTID 600) is tied to the house (500) only through the hierarchy entry.
            // Its APARTTYPE 2 points at the "кв." type, and its parameter row's 190000 is what the
            // API returns as postalCode.
            Zip(Path.Combine(dir, "20240401_gar_xml.zip"),
                ("AS_APARTMENT_TYPES_20240401_1.XML", "<APARTMENTTYPES><APARTMENTTYPE ID=\"2\" NAME=\"Квартира\" SHORTNAME=\"кв.\" ISACTIVE=\"true\" /></APARTMENTTYPES>"),
                ("78/AS_HOUSES_20240401_2.XML", $"<HOUSES><HOUSE ID=\"1\" OBJECTID=\"500\" OBJECTGUID=\"{G(500)}\" HOUSENUM=\"3\" ISACTUAL=\"1\" ISACTIVE=\"1\" /></HOUSES>"),
                ("78/AS_APARTMENTS_20240401_3.XML", $"<APARTMENTS><APARTMENT ID=\"1\" OBJECTID=\"600\" OBJECTGUID=\"{G(600)}\" NUMBER=\"12\" APARTTYPE=\"2\" " +
                    "UPDATEDATE=\"2024-04-01\" ISACTUAL=\"1\" ISACTIVE=\"1\" /></APARTMENTS>"),
                ("78/AS_APARTMENTS_PARAMS_20240401_4.XML", "<PARAMS><PARAM ID=\"1\" OBJECTID=\"600\" TYPEID=\"5\" VALUE=\"190000\" UPDATEDATE=\"2024-04-01\" /></PARAMS>"),
                ("78/AS_ADM_HIERARCHY_20240401_5.XML", "<ITEMS><ITEM ID=\"1\" OBJECTID=\"600\" PARENTOBJID=\"500\" REGIONCODE=\"78\" ISACTIVE=\"1\" /></ITEMS>"));
            await using (var db = DataProvider.GetDbClient(cs))
                await fx.Factory.Services.GetRequiredService<LoadData>().LoadFromLocalDirectoryAsync(new GarFormat(), db, new HistoryInfo(), dir, default);
            // the house has no types, yet gets its search text
            Assert.Equal(1L, Scalar(cs, "select count(*) from houses where searchtext is not null"));
            // Makes the API call below read this database.
            options.Gar.ConnectionString = cs;
            // Searches for the name "12" under the house's Guid G(500), with the other query flags
            // as given.
            var json = JsonNode.Parse(await fx.Client.GetStringAsync($"api/GetAdrObjectElement?useGar=1&level=11&name=12&strong=1&parentGuid={G(500)}"))!;
            var flat = json["objects"]![0]!;
            Assert.Equal(G(600), (string)flat["aoGuid"]);
            Assert.Equal("кв.", (string)flat["flatType"]!["shortName"]);
            Assert.Equal("190000", (string)flat["postalCode"]);
        }
        finally
        {
            options.Gar.ConnectionString = fx.GarCs;
            Npgsql.NpgsqlConnection.ClearAllPools();
            Scalar(admin, $"drop database {name} with (force)");
        }
    }

    // a ФИАС load runs no follow-up query of the ГАР format: it logs no error (the ГАР parameter tables were cleared on every load)
    [Fact]
    public async Task FiasLoad_LogsNoError()
    {
        // Catches the errors the load logs.
        var logger = new ErrorLogger();
        // Passes a function that yields no files, and false, against the fixture's ФИАС database.
        await using (var db = DataProvider.GetDbClient(fx.FiasCs))
            await new LoadXml(logger, fx.Factory.Services.GetRequiredService<ServiceFiasOptions>())
                .LoadingServerAsync(db, new FiasFormat(), Enumerable.Empty<LoadXml.LoadXmlFile>, false, default);
        Assert.Empty(logger.Errors);
    }

    /// <summary>
    /// Minimal ILogger&lt;LoadXml&gt;: every level is enabled, scopes are null, and only entries at
    /// Error or above are kept.
    /// </summary>
    private sealed class ErrorLogger : Microsoft.Extensions.Logging.ILogger<LoadXml>
    {
        public List<string> Errors { get; } = [];
        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel) => true;
        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, Microsoft.Extensions.Logging.EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // Stores the formatted message followed by the exception's message, if there is one.
            if (logLevel >= Microsoft.Extensions.Logging.LogLevel.Error)
                Errors.Add(formatter(state, exception) + exception?.Message);
        }
    }
}
