/*
 * Runs the news migrator console app's non-public static Main through reflection. Its console
 * input is swapped for prepared answers so that the exit code and the resulting database can be
 * checked.
 */
using System.Reflection;
using Xunit;

namespace Allabex.Services.Tests;

/// <summary>The news migrator's Main with its console answers (server, database, user, password).</summary>
public class NewsMigratorTests
{
    /// <summary>
    /// Loads the assembly by name and feeds server, database, user and password, one per line, in
    /// the order Main reads them. Output is discarded, and the finally block restores both console
    /// streams even if Main throws.
    /// </summary>
    static int RunMigrator(string server, string db)
    {
        var main = Assembly.Load("Allabex.NewsService.MigratorConsoleApp").GetType("Allabex.NewsService.MigratorConsoleApp.Program")!
            .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)!;
        var (stdin, stdout) = (Console.In, Console.Out);
        Console.SetIn(new StringReader($"{server}\n{db}\n{Pg.User}\n{Pg.Password}\n"));
        Console.SetOut(TextWriter.Null);
        try { return (int)main.Invoke(null, [Array.Empty<string>()])!; }
        finally { Console.SetIn(stdin); Console.SetOut(stdout); }
    }

    [Fact]
    public void MigratorBringsTheSampleDatabaseToTheLastMigration()
    {
        using var pg = new Pg("news_sample_v1.sql");
        // Exit code 0 means the migration succeeded; the counts check the sample data after both
        // recorded migrations.
        Assert.Equal(0, RunMigrator(Pg.Host, pg.Name));
        Assert.Equal(3L, pg.Exec("select count(*) from \"Events\" where not \"Priority\""));
        Assert.Equal(2L, pg.Exec("select count(*) from \"__EFMigrationsHistory\""));
        Assert.Equal(0L, pg.Exec("select count(*) from \"UserEvents\""));
    }

    [Fact]
    public void MigratorEndsWithOneOnABadConnection()
    {
        // Port 1 on the test host refuses the connection, and Main reports this with exit code 1.
        Assert.Equal(1, RunMigrator(Pg.Host + ":1", "news_none"));
    }
}
