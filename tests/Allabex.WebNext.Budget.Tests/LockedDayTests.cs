/*
 * The tests call the LockedDay endpoints of a started BudgetHost with JSON posts, then check the
 * replies and the rows of budget.locked_days and budget.settings. Each test starts its own host
 * and disposes it with await using. Dates travel in two forms. Body dates and calendar days use
 * yyyy-MM-dd. Range bounds and the selectedDate query value use dd.MM.yyyy.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// LockedDay: the calendar of an account, the users a day is opened for, the start form and the
/// batch switch of the per-user dates setting.
/// </summary>
public class LockedDayTests
{
    [Fact]
    public async Task CalendarSaveAndRange()
    {
        await using var host = await BudgetHost.StartAsync();
        // The same one-element changes array serves the single save, the range save and the
        // failing range call below.
        var changes = new[] { new { Link = "10", Date = "2024-03-05", Locked = true } };
        var saved = await host.PostJsonAsync("/LockedDay/SaveLockedDays", new { objCode = "DOCUMENTS_PAY", changes, mode = "ALL" });
        Assert.Equal(1, (int)saved["result"]);

        var range = await host.PostJsonAsync("/LockedDay/SaveLockedDaysByDateRange",
            new { objCode = "DOCUMENTS_PAY", changes, mode = "ALL", levels = 1, dateBegin = "04.03.2024", dateEnd = "07.03.2024" });
        // The reply counts 3, but the calendar read afterwards lists all four days from 04 to 07
        // March.
        Assert.Equal(3, (int)range["result"]);

        // The month is passed as a yyyyMM integer, here 202403 for March 2024.
        var calendar = await host.PostJsonAsync("/LockedDay/GetCalendarData", new { link = "10", month = 202403, objCode = "DOCUMENTS_PAY" });
        Assert.Equal(["2024-03-04", "2024-03-05", "2024-03-06", "2024-03-07"], calendar.Select(day => ((DateTime)day["day"]).ToString("yyyy-MM-dd")));

        var outcome = await host.PostJsonAsync("/LockedDay/LoadOutcome", new { identifier = new { ObjectCode = "DOCUMENTS_PAY", Date = "2024-03-06" } });
        // The locked flags of table1 are compared in row order: the first row locked, the second
        // not.
        Assert.Equal([true, false], outcome["outcome"]["data"]["table1"].Select(row => (bool)row["locked"]));

        // The range bounds must be dd.MM.yyyy: any other form fails before anything is saved.
        var (status, _) = await host.PostAsync("/LockedDay/SaveLockedDaysByDateRange", new { objCode = "X", changes, dateBegin = "2024-03-01", dateEnd = "02.03.2024" });
        Assert.Equal(500, status);
    }

    [Fact]
    public async Task DayOpenedForUsers()
    {
        await using var host = await BudgetHost.StartAsync();
        // The names are expected in this order: the group name first, then the two logins.
        Assert.Equal(["Бухгалтерия", "ivanov", "petrov"], (await host.PostJsonAsync("/LockedDay/GetUserList"))["data"]["table1"].Select(row => (string)row["name"]));

        // Only the status is checked here; the rows written are counted two calls below.
        Assert.Equal(200, (await host.PostAsync("/LockedDay/SaveLockedDayRangeForUsers", new { link = "10", dates = new[] { "2024-03-05", "2024-03-06" }, mode = "ALL", uids = new[] { "8" } })).Status);
        // selectedDate goes in the query string as dd.MM.yyyy, unlike the yyyy-MM-dd dates of the
        // save.
        var users = await host.PostJsonAsync("/LockedDay/GetUsersData?link=10&selectedDate=06.03.2024");
        Assert.Equal([false, true], users.Select(user => (bool)user["opened"]));
        // One unlocked row per opened date: two dates give a count of 2 for user 8.
        Assert.Equal(2L, await host.ScalarAsync("select count(*) from budget.locked_days where user_id = 8 and not locked"));

        // One day, the one chosen on the calendar.
        Assert.True((bool)(await host.PostJsonAsync("/LockedDay/SaveLockedDayForUsers", new { link = "10", selectedDate = "2024-03-07", mode = "ALL", uids = new[] { "8" } }))["result"]);
        // The single chosen day 2024-03-07 adds one row, so the count goes from 2 to 3.
        Assert.Equal(3L, await host.ScalarAsync("select count(*) from budget.locked_days where user_id = 8 and not locked"));
    }

    [Fact]
    public async Task PerUserDatesSettingIsCheckedBeforeItIsTurnedOn()
    {
        await using var host = await BudgetHost.StartAsync();
        // The start form reports 2 accounts without locked days before any are inserted.
        Assert.Equal(2, (int)(await host.PostJsonAsync("/LockedDay/ExecuteStartFormLdr"))["data"]["table1"][0]["accounts_without_locks"]);

        // Accounts without locked days stop the switch-on: the check result comes back, nothing is saved.
        Assert.Equal(2, (int)(await host.PostJsonAsync("/LockedDay/LDRBatchSaving?enable=true"))["result"]);
        // Null means no LDR row exists yet, not an empty value.
        Assert.Null(await host.ScalarAsync("select value from budget.settings where code = 'LDR'"));

        // Links 10 and 11 each get one locked day, after which the same switch-on call stores "1".
        await host.ExecuteAsync("insert into budget.locked_days (link, day, locked) values (10, '2024-03-01', true), (11, '2024-03-01', true)");
        await host.PostJsonAsync("/LockedDay/LDRBatchSaving?enable=true");
        Assert.Equal("1", await host.ScalarAsync("select value from budget.settings where code = 'LDR'"));
    }
}
