/*
 * Tests SmevSettingsAdapter against a SmevDb database. Each test writes properties of the SMEV
 * settings object through the database's set_val function, then reads them back through the
 * adapter. The first test checks that test mode picks the test-prefixed address, storage type and
 * FTP login, that a separately stored production address is returned for production mode, and that
 * a null mode throws. The second checks how the certificate serial is normalised, and that a
 * certificate lookup fails with CertNotFound.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.DomainObjects.Constants;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils.Exceptions;
using Npgsql;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The SMEV 3 connection settings and certificate lookup the workers start with, read from the
/// settings of the database.
/// </summary>
public sealed class SettingsJobTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so every test gets its own database,
    /// released in Dispose.
    /// </summary>
    private readonly SmevDb _db = new();
    private readonly KsDbClientFactory _factory = new(new DbAccessProvider());
    private readonly SmevSettingsAdapter _adapter;

    public SettingsJobTests()
    {
        // The settings adapter and all of its helper adapters share one context that points at the
        // settings database of _db.
        var context = new AdapterContext(new DataSource(_db.Settings), new DbAccessProvider());
        _adapter = new SmevSettingsAdapter(context, new HtmlReportAdapter(context), new SettingsAdapter(context),
            new ObjSettingsAdapter(context), new BaseDataAdapter(context), _factory);
    }

    public void Dispose() => _db.Dispose();

    /// <summary>
    /// Stores a value under prop for the NASTR_SMEV object through dbo.set_val, with all three
    /// values bound as parameters rather than spliced into the SQL.
    /// </summary>
    private void Set(string prop, string value) =>
        _db.Run(_db.Settings.DataBase, "select dbo.set_val(@obj, @prop, @value, -1)",
            new NpgsqlParameter("obj", ObjCodeID.NASTR_SMEV), new NpgsqlParameter("prop", prop), new NpgsqlParameter("value", value));

    [Fact]
    public async Task LoadSmev3ConnectionSettings_TestModeReadsTestAddressesAndStorages()
    {
        Set(ObjPropID.NASTR_SMEV3_TEST_SRV_ADR, "http://127.0.0.1:7000/smev");
        Set(ObjPropID.NASTR_SMEV3_TEST_FS_TYPE, "2");
        Set(ObjPropID.NASTR_SMEV3_TEST_FTP_LOGIN, "ftp-user");
        Set(ObjPropID.NASTR_SMEV3_PROD_SRV_ADR, "http://prod");

        using var client = await _factory.GetDbClientAsync(_db.Settings, default);
        var settings = await _adapter.LoadSmev3ConnectionSettingsAsync(client, Smev3Mode.Test);

        Assert.Equal("http://127.0.0.1:7000/smev", settings.ServiceUri);
        Assert.Equal(2, settings.FileStorageType);
        Assert.Equal("ftp-user", settings.Ftp.Login);
        // No S3 property is set, so the S3 Uri stays null.
        Assert.Null(settings.S3.Uri);
        Assert.Equal("http://prod", await _adapter.GetSmev3ServiceUri(client, Smev3Mode.Production));
        // ThrowsAsync demands exactly Exception, not a subclass, so a null mode must fail with
        // that base type.
        await Assert.ThrowsAsync<Exception>(() => _adapter.GetSmev3ServiceUri(client, null));
    }

    [Fact]
    public async Task GetCertificate_SerialIsNormalizedAndMissingCertificateThrows()
    {
        Set(ObjPropID.NASTR_INFO_SYS_CERTIFICATE, "01 a3:FF");

        // Spaces and colons are stripped while letter case is kept, so the stored '01 a3:FF' comes
        // back as '01a3FF'.
        var serial = await _adapter.GetInfoSysCertSNAsync(new CommandArguments(_db.Settings), default);
        Assert.Equal("01a3FF", serial.Value);

        using var client = await _factory.GetDbClientAsync(_db.Settings, default);
        // No certificate with that serial is expected in the current user's store, so the lookup
        // reports CertNotFound through CertificateException.Error.
        var error = await Assert.ThrowsAsync<CertificateException>(() => _adapter.GetCertificateAsync(client, StoreLocation.CurrentUser));
        Assert.Equal(CertificateError.CertNotFound, error.Error);
    }
}
