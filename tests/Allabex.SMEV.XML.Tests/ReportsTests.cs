/*
 * Covers the reporting helpers: ReportControls built from an in-memory DataSet shaped like the
 * report tables, its variant list, CustomDateTime conversions, the log4net-backed Logger and the
 * Zipper archive helper. Table builds each table from a comma-separated column spec plus rows of
 * values, so each test declares only the rows that matter. In that data each objects row names its
 * parent through link_self, and each props row names its object through link_up.
 */
using System.Data;
using System.IO.Compression;
using Allabex.Reports;
using log4net;
using log4net.Appender;
using log4net.Config;
using ReportProject;
using WebBudget;

namespace Allabex.SMEV.XML.Tests;

public class ReportsTests
{
    /// <summary>
    /// Column spec for the objects table; the # suffix marks integer columns and is dropped from
    /// the column name.
    /// </summary>
    private const string Objects = "link#,name,obj_code,class_code,link_self#,link_state#,users#,orders#";
    private const string Props = "link_up#,prop_code,value,users#";

    // Columns ending in '#' hold integers; null cells become DBNull.
    private static void Table(DataSet ds, string name, string columns, params object[][] rows)
    {
        var table = ds.Tables.Add(name);
        // For "link#" the column is named link and typed int; for "name" it stays a string.
        foreach (var c in columns.Split(','))
            table.Columns.Add(c.TrimEnd('#'), c.EndsWith('#') ? typeof(int) : typeof(string));
        foreach (var row in rows)
            table.Rows.Add(row.Select(v => v ?? DBNull.Value).ToArray());
    }

    [Fact]
    public void Loads_squery_settings_filters_and_variants_from_dataset()
    {
        var ds = new DataSet();
        // Row 1 is the report class, and link_self 1 hangs every other row under it; only the
        // filter row (link 2) has users set, to 7.
        Table(ds, "objects", Objects,
            new object[] { 1, "Отчёт", "REP1", "SQUERY_CLASS", 0, 0, null, 0 },
            new object[] { 2, "Фильтр", "SQUERY_FILTER", "", 1, 0, 7, 0 },
            new object[] { 10, "Счета", "SQUERY_OTBOR", "", 1, 0, null, 1 },
            new object[] { 20, "Дата", "SQUERY_NASTR", "", 1, 0, null, 1 },
            new object[] { 30, "Группа", "SQUERY_GROUP", "", 1, 0, null, 1 },
            new object[] { 40, "Детализация", "SQUERY_LINK_TREE", "", 1, 0, null, 1 });
        // Props are keyed by object link through link_up: 1 turns variants on, 10 gets the otbor
        // key and dictionary, 20 a date box with its caption, and 40 a tree field.
        Table(ds, "props", Props,
            new object[] { 1, "SQUERY_USE_VARIANT", "1", null },
            new object[] { 10, "SQUERY_KEY", "@acc", null },
            new object[] { 10, "SQUERY_OTBOR_DICTIONARY", "DICTIONARY_ACCOUNT", null },
            new object[] { 20, "SQUERY_NASTR_OBJECT", "DATEBOX", null },
            new object[] { 20, "SQUERY_NASTR_VALUE", "Начальная дата", null },
            new object[] { 40, "SQUERY_TREE_FIELD", "f", null });
        // DictParam and O10 are keyed by the otbor's link 10: DictParam supplies the open and
        // close codes, and O10 the preselected records 5 and 6 that show up as SelectedLinks
        // "5,6".
        Table(ds, "DictParam", "link,opencode,closecode", new object[] { "10", "o", "c" });
        Table(ds, "O10", "record#", new object[] { 5 }, new object[] { 6 });
        Table(ds, "variants", "link,VAR_NAME,USER_NAME", new object[] { "50", "Мой", "ivanov" });

        // The second argument "7" equals the filter row's users value, and the dates are in YMD
        // form; the first one, 20240115, reappears as 15.01.2024 in the date control.
        var rc = new ReportControls(ds, "7", "20240115", "20241231", "20241231");

        // getUserFilter is expected to give the filter row's link, "2", and UseVariant goes with
        // the SQUERY_USE_VARIANT prop of "1" on the report row.
        Assert.Equal((true, "Отчёт", true, "2"), (rc.ReportType(), rc.Title(), rc.UseVariant(), rc.getUserFilter()));
        var otbor = (ReportOtbor)rc.Otbors().GetValue(0);
        // SelectedLinks joins the O10 records with commas, and OpenCode comes from the DictParam
        // row for link 10.
        Assert.Equal(("acc1", 3, "5,6", "o"), (otbor.Code(), otbor.Required, otbor.SelectedLinks, otbor.OpenCode()));
        Assert.Equal("15.01.2024", ((ReportCommonControl)rc.CommonControls().GetValue(0)).Value);
        // The single group, link-tree and variant rows each give one entry in their array.
        Assert.Equal((1, 1, 1), (rc.Groups().Length, rc.Trees().Length, rc.Variants().Length));
    }

    [Fact]
    public void Loads_old_query_settings_under_report_filter()
    {
        var ds = new DataSet();
        // Link 11 hangs under filter row 3 and link 12 directly under report row 1. The single
        // otbor expected has code otbor2, matching link 11's orders value 2 and not link 12's 3,
        // so only the otbor under the filter is loaded.
        Table(ds, "objects", Objects,
            new object[] { 1, "Запрос", "Q1", "QUERY_CLASS", 0, 0, null, 0 },
            new object[] { 3, "Фильтр", "QUERY_FILTER", "", 1, 0, null, 0 },
            new object[] { 11, "Б/счета", "OTBOR_QUERY_1", "", 3, 0, null, 2 },
            new object[] { 12, "Чужой", "OTBOR_QUERY_2", "", 1, 0, null, 3 });
        Table(ds, "props", Props,
            new object[] { 11, "QUERY_OTBOR_DICTIONARY_CODE", "DICTIONARY_BACCOUNT", null },
            new object[] { 12, "QUERY_OTBOR_DICTIONARY_CODE", "DICTIONARY_BACCOUNT", null });
        Table(ds, "DictParam", "link,opencode,closecode", new object[] { "11", "o", "c" });

        // The dates here are dotted DMYP strings instead of YMD.
        var rc = new ReportControls(ds, "7", "01.01.2024", "31.12.2024", "31.12.2024");

        var otbor = (ReportOtbor)Assert.Single(rc.Otbors().Cast<object>());
        // No O11 table exists, so nothing is preselected and Value() gives the not-selected text;
        // a QUERY_CLASS report makes ReportType() false.
        Assert.Equal((false, 1, "otbor2", 1, "Не отобрано"), (rc.ReportType(), rc.Link(), otbor.Code(), otbor.Required, otbor.Value()));
    }

    [Fact]
    public void Adds_renames_and_deletes_variants()
    {
        // Built without a dataset, so the variants come only from AddVariant.
        var rc = new ReportControls(null, "7", "", "", "");
        var dt = new DataSet();
        Table(dt, "v", "link,VAR_NAME,USER_NAME", new object[] { "1", "A", "u" }, new object[] { "2", "B", "u" });

        // Both rows get added, as the single survivor after deleting "2" shows; the returned link
        // is the first row's.
        Assert.Equal("1", rc.AddVariant(dt.Tables[0], true));
        rc.RenameVariant("1", "A2");
        rc.DeleteVariant("2");

        var left = (ReportVariant)Assert.Single(rc.Variants().Cast<object>());
        Assert.Equal(("1", "A2", "u"), (left.Link(), left.Name(), left.User()));
    }

    /// <summary>
    /// Each case gives an input, its format, and the expected DMYP and YMD results.
    /// </summary>
    [Theory]
    [InlineData("20240115", CustomDateTime.DateFormat.YMD, "15.01.2024", "20240115")]
    [InlineData("2024.01.15", CustomDateTime.DateFormat.YMDP, "15.01.2024", "")]
    [InlineData("15.01.2024", CustomDateTime.DateFormat.DMYP, "15.01.2024", "20240115")]
    [InlineData("2024011", CustomDateTime.DateFormat.YMD, "", "2024011")]
    [InlineData("15-01-2024", CustomDateTime.DateFormat.DMYP, "15-01-2024", "")]
    public void Converts_date_strings(string date, CustomDateTime.DateFormat from, string dmyp, string ymd)
    {
        // Failures behave differently in each direction. The seven-digit "2024011" gives "" as
        // DMYP but comes back unchanged as YMD, while the dashed "15-01-2024" comes back unchanged
        // as DMYP and gives "" as YMD; a dotted YMDP input converts to DMYP but not to YMD.
        Assert.Equal(dmyp, CustomDateTime.ConvertToDMYP(date, from));
        Assert.Equal(ymd, CustomDateTime.ConvertToYMD(date, from));
    }

    [Fact]
    public void Logger_prefixes_user_and_caller()
    {
        // A fresh repository with a unique name keeps these events apart from any other log4net
        // configuration in the test run.
        var repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
        var memory = new MemoryAppender();
        BasicConfigurator.Configure(repository, memory);
        // Logger.Current.Log and Logger.userName are static, so these settings are shared with any
        // other test that uses Logger.
        Logger.Current.Log = LogManager.GetLogger(repository.Name, "reports");
        Logger.userName = "ivanov";

        Logger.Warn("проверка");

        var message = memory.GetEvents().Select(e => e.RenderedMessage).Single(m => m.EndsWith("проверка"));
        // The prefix is the user in brackets, followed by the caller's file name and method
        // signature in brackets.
        Assert.StartsWith("[ivanov][ReportsTests.cs - Void Logger_prefixes_user_and_caller()]", message);
    }

    [Fact]
    public void Zipper_packs_matching_files_of_folder_and_subfolders()
    {
        var dir = Directory.CreateTempSubdirectory();
        try
        {
            Directory.CreateDirectory(Path.Combine(dir.FullName, "src", "sub"));
            File.WriteAllText(Path.Combine(dir.FullName, "src", "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir.FullName, "src", "b.log"), "b");
            File.WriteAllText(Path.Combine(dir.FullName, "src", "sub", "c.txt"), "c");
            var zip = Path.Combine(dir.FullName, "out.zip");

            // The pattern is a regular expression matched against the files, and true includes
            // subfolders, so b.log is left out.
            Zipper.compress(zip, Path.Combine(dir.FullName, "src"), true, @"\.txt$");

            using var archive = ZipFile.OpenRead(zip);
            // Entry names are relative to the source folder and use forward slashes; Order() makes
            // the check independent of archive order.
            Assert.Equal(new[] { "a.txt", "sub/c.txt" }, archive.Entries.Select(e => e.FullName).Order());
        }
        finally { dir.Delete(true); }
    }
}
