/*
 * Checks how UpdatePackage reads setupsrv.ini text: which broken lines mark a package failed, that
 * a rewritten ini reads back unchanged, and how CompareVersion orders a database version and build
 * against the package.
 */
using Allabex.SetupSrv.DbUpdate.Lib.Objects;

namespace Allabex.SetupSrv.Tests;

/// <summary>
/// The setupsrv.ini rules the package lists rest on.
/// </summary>
public class PackageRuleTests
{
    /// <summary>
    /// A complete valid ini; each theory row below breaks exactly one of its lines.
    /// </summary>
    private const string Good = "guid=g\npackagetype=0\ndbmsType=2\ntypeversion=5;1.1;0300\nbuild=0300\nFILE=1;a.fc;A\n";

    [Theory]
    [InlineData("guid=g", "guid=", "уникальный идентификатор")]
    [InlineData("dbmsType=2", "dbmsType=7", "тип СУБД")]
    [InlineData("typeversion=5;1.1;0300", "typeversion=*;1.1", "версию пакета")]
    [InlineData("FILE=1;a.fc;A", "FILE=1;a.fc", "Неверное количество параметров")]
    public void InitPackage_BadIni_MarksPackageFailed(string line, string replacement, string error)
    {
        // Confirms the unbroken text parses, so a failure in a row comes from its replaced line
        // alone.
        Assert.True(UpdatePackage.InitPackage(Good).NoError);

        var pack = UpdatePackage.InitPackage(Good.Replace(line, replacement));

        Assert.False(pack.NoError);
        Assert.Contains(error, pack.LastError);
    }

    // a rewritten setupsrv.ini reads back with its type, Cyrillic title, waituser and slave code
    [Fact]
    public async Task RewriteIni_ReadsBackTheSamePackage()
    {
        // Code page encodings are registered first, because without this provider .NET exposes
        // only a few built-in encodings and the Cyrillic title must survive the write and the
        // read.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        // A fourth FILE field starting with # becomes the script's SlaveCode, here s1; waituser=0
        // turns WaitUser off.
        var pack = UpdatePackage.InitPackage(Good.Replace("packagetype=0", "packagetype=1\ntitle=Исправление\nwaituser=0").Replace("FILE=1;a.fc;A", "FILE=1;a.fc;A;#s1"));
        // A fresh temporary file per run, removed in finally even when an assertion fails.
        pack.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
        try
        {
            Assert.True(pack.RewriteIni(), pack.LastError);
            var back = await UpdatePackage.InitPackage(pack.FileName, true);
            Assert.Equal(UpdatePackage.PackageTypeEnum.Patch, back.PackageType);
            Assert.Equal("Исправление", back.Title);
            Assert.False(back.WaitUser);
            Assert.Equal("s1", back.Scripts.Single().SlaveCode);
        }
        finally
        {
            File.Delete(pack.FileName);
        }
    }

    /// <summary>
    /// The package is 1.1 build 0300, and the version is compared before the build. At 1.0 build
    /// 9999 the package is newer (1). At 1.1, build 0299 gives 1, "300" gives 0 (builds compare as
    /// numbers, not padded text) and 0301 gives -1. Version 1.10 gives -1, so 10 counts as above 1
    /// and not as the decimal 1.1.
    /// </summary>
    [Theory]
    [InlineData("1.0", "9999", 1)]
    [InlineData("1.1", "0299", 1)]
    [InlineData("1.1", "300", 0)]
    [InlineData("1.1", "0301", -1)]
    [InlineData("1.10", "0001", -1)]
    public void CompareVersion_VersionFirstThenBuild(string dbVersion, string dbBuild, int expected)
    {
        Assert.Equal(expected, UpdatePackage.InitPackage(Good).CompareVersion(5, dbVersion, dbBuild));
    }
}
