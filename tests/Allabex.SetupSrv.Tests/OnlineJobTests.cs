/*
 * Runs DbUpdateManager jobs whose only outside party is the update server that Setup.Server
 * serves: package lists, product lists, downloads, status messages and answers to user queries.
 * Ini writes setupsrv.ini text with dbmsType 2, and Task builds a PostgreSQL task for database
 * type 5 at build 0100.
 */
using Allabex.DbClient;
using Allabex.SetupSrv.DbUpdate.Lib.Models;
using Allabex.SetupSrv.DbUpdate.Lib.Objects;

namespace Allabex.SetupSrv.Tests;

/// <summary>
/// DbUpdateManager jobs that only need the update server.
/// </summary>
public class OnlineJobTests
{
    /// <summary>
    /// The lines are CRLF-separated, the title is "Pack " plus the guid, and extra adds FILE, DESC
    /// or dependence lines after the fixed ones.
    /// </summary>
    private static string Ini(string guid, int type, string typeVersion, string build, string extra) =>
        $"guid={guid}\r\npackagetype={type}\r\ndbmsType=2\r\ntypeversion={typeVersion}\r\nbuild={build}\r\ntitle=Pack {guid}\r\nname=setupsrv.ini\r\n{extra}";

    /// <summary>
    /// Build 0100 is fixed, so the version argument alone decides which packages fit; the
    /// connection has no server because these jobs do not touch a database.
    /// </summary>
    private static UpdateTask Task(UpdateTask.TaskOperationEnum operation, UpdatePackage.PackageTypeEnum type, string version) => new()
    {
        Operation = operation, PackageType = type, DbType = 5, DbVersion = version, DbBuild = "0100",
        ConnectionSettings = new ConnectionSettings { DataSourceType = DataSourceTypes.Postgre }
    };

    /// <summary>
    /// pkA is version 1.0 build 0100, and pkB is 1.1 build 0200 and depends on 5;1.0. Both rows
    /// list only pkB. Its Error is false for a database at 1.0 and true at 0.9, which is below the
    /// dependence.
    /// </summary>
    [Theory]
    [InlineData("1.0", false)]
    [InlineData("0.9", true)]
    public async Task GetPackageListJson_UpdateNeedsPackageOfDatabaseVersion(string dbVersion, bool error)
    {
        using var setup = new Setup();
        setup.Server.Put("packages/pkA/setupsrv.ini", Ini("pkA", 0, "5;1.0", "0100", "FILE=1;a.fc;Base"));
        setup.Server.Put("packages/pkB/setupsrv.ini", Ini("pkB", 0, "5;1.1", "0200", "dependence=5;1.0\r\nFILE=1;b.fc;Next"));

        var list = await setup.Manager().GetPackageListJsonAsync(Task(UpdateTask.TaskOperationEnum.UpdateMode, UpdatePackage.PackageTypeEnum.Update, dbVersion));

        var pack = Assert.Single(list.Packages);
        // The listed title is the ini title followed by the version and the build in parentheses.
        Assert.Equal(("pkB", "Pack pkB, 1.1 (0200)", error), (pack.Guid, pack.Title, pack.Error));
        Assert.False(pack.IsInstall);
    }

    [Fact]
    public async Task GetComplexList_ReadsServerProductsOrReportsFailure()
    {
        using var setup = new Setup();
        // Each line of the products file gives a title, a database type and an icon, separated by
        // semicolons.
        setup.Server.Put("products2.txt", "Title=Бюджет;5;budget.png\r\nTitle=Свод;7;svod.png\r\n");

        var complexes = await setup.Manager().GetComplexListAsync(DataSourceTypes.Postgre);
        // The same file asked for SQL Server gives a single entry titled "Не определено" instead
        // of throwing.
        var failed = await setup.Manager().GetComplexListAsync(DataSourceTypes.SqlServer);

        Assert.Equal(new[] { ("Бюджет", 5, "budget.png"), ("Свод", 7, "svod.png") }, complexes.Select(c => (c.Title, c.DbType, c.Icon)));
        Assert.Equal("Не определено", Assert.Single(failed).Title);
    }

    [Fact]
    public async Task ExecuteUpdate_DownloadMode_LoadsCheckedPackageAndXpks()
    {
        using var setup = new Setup();
        // A patch with one script file and one DESC file. The xpks folder 2 matches dbmsType 2 and
        // is expected to land locally under packages/xpkspostgre.
        setup.Server.Put("packages/pkP/setupsrv.ini", Ini("pkP", 1, "5;1.1", "0300", "FILE=1;p.fc;Patch\r\nDESC=readme.txt;Описание"));
        setup.Server.Put("packages/pkP/p.fc", Setup.Fc(("p.sql", "select 1;")));
        setup.Server.Put("packages/pkP/readme.txt", "text");
        setup.Server.Put("xpks/2/LINUX/lib.so", "lib");
        var task = Task(UpdateTask.TaskOperationEnum.DownloadMode, UpdatePackage.PackageTypeEnum.Patch, "1.1");
        task.PackGuids = new[] { "pkP" };
        task.WriteToLog = true;
        task.UserQuery = new UserQuery();
        var manager = setup.Manager();

        var result = await manager.ExecuteUpdateAsync(task);
        // Queries are addressed by the task's unique name. The stored answer 1 and index 2, and
        // the signalled wait handle, are checked at the end.
        await manager.AnswerQuery(task.UniqueName, 1, 2);

        Assert.StartsWith("Успешно завершено", result);
        // The downloaded file must match the server's copy byte for byte; local paths are relative
        // to the current directory.
        Assert.Equal(File.ReadAllBytes(Path.Combine(setup.Server.Root, "packages/pkP/p.fc")), File.ReadAllBytes("packages/pkP/p.fc"));
        Assert.True(File.Exists("packages/pkP/readme.txt"));
        Assert.Equal("lib", File.ReadAllText("packages/xpkspostgre/LINUX/lib.so"));
        Assert.Contains("guid=pkP", File.ReadAllText("packages/pkP/setupsrv.ini"));
        // WriteToLog is on, so the status message for the task holds the download steps; an
        // unknown id gives "Id не найден".
        Assert.Contains("Загрузка файла p.fc", await manager.GetStatusMessageAsync(task.UniqueName));
        Assert.Equal("Id не найден", await manager.GetStatusMessageAsync("unknown"));
        // WaitOne(0) only tests whether AnswerQuery signalled the handle and does not block.
        Assert.Equal((1, 2, true), (task.UserQuery.UserAnswer, task.UserQuery.UserIndex, task.WaitHandle.WaitOne(0)));
        // A download-only run reports no installation to the server.
        Assert.Empty(setup.Server.InstallInfo);
    }

    [Fact]
    public async Task ExecuteUpdate_FileMissingOnServer_EndsWithErrors()
    {
        using var setup = new Setup();
        // The ini lists p.fc, but the server has no such file, so the download fails and the run
        // ends with errors.
        setup.Server.Put("packages/pkP/setupsrv.ini", Ini("pkP", 1, "5;1.1", "0300", "FILE=1;p.fc;Patch"));
        var task = Task(UpdateTask.TaskOperationEnum.DownloadMode, UpdatePackage.PackageTypeEnum.Patch, "1.1");
        task.PackGuids = new[] { "pkP" };

        var result = await setup.Manager().ExecuteUpdateAsync(task);

        Assert.StartsWith("Завершено с ошибками", result);
        Assert.False(File.Exists("packages/pkP/p.fc"));
    }
}
