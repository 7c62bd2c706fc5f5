/*
 * Tests the update description Generator, which lists a folder's files with relative name,
 * checksum and size as JSON and later checks a folder against that list. Each test gets a fresh
 * temporary tree whose files all hold the same three characters, and Dispose deletes it. Run wraps
 * the event-based API in a task: it starts one operation and waits up to 30 seconds for the
 * Completed event, which carries the result or the error.
 */
using System.ComponentModel;
using Allabex.UpdateDescriptionGenerator;
using Newtonsoft.Json;

namespace Allabex.SMEV.XML.Tests;

public class UpdateDescriptionTests : IDisposable
{
    private readonly DirectoryInfo _root = Directory.CreateTempSubdirectory();
    private readonly DirectoryInfo _app;

    public UpdateDescriptionTests()
    {
        _app = _root.CreateSubdirectory("app");
        _app.CreateSubdirectory("sub");
        // Every file holds "abc", so all of them share one checksum and a size of 3; skip.cfg
        // exists only to be excluded.
        foreach (var name in new[] { "a.txt", "b.txt", "c.txt", "sub/d.txt", "skip.cfg" })
            File.WriteAllText(Path.Combine(_app.FullName, name), "abc");
    }

    public void Dispose() => _root.Delete(true);

    private static async Task<object> Run(GeneratorMode mode, Action<Generator> start)
    {
        var done = new TaskCompletionSource<object>();
        using var generator = new Generator(mode);
        // The event delivers both results and exceptions through e.Result.
        generator.Completed += e => done.SetResult(e.Result);
        start(generator);
        // WaitAsync turns a missing Completed event into a TimeoutException instead of a test that
        // hangs.
        return await done.Task.WaitAsync(TimeSpan.FromSeconds(30));
    }

    [Fact]
    public void Generates_description_of_folder_without_excluded_files()
    {
        // The exclusion is given as SKIP.cfg yet removes skip.cfg, so names are compared without
        // regard to case.
        var json = new Generator(GeneratorMode.GENERATE).GenerateJson(_app, new[] { "SKIP.cfg" });

        var items = JsonConvert.DeserializeObject<List<DescriptionItem>>(json);
        // Files in subfolders are named by relative path with a forward slash.
        Assert.Equal(new[] { "a.txt", "b.txt", "c.txt", "sub/d.txt" }, items.Select(i => i.RelativeName).Order());
        Assert.All(items, i => Assert.Equal(("900150983cd24fb0d6963f7d28e17f72", 3L), (i.Checksum, i.Size)));
    }

    [Fact]
    public async Task Verifies_folder_against_description_listing_every_difference()
    {
        var description = Path.Combine(_root.FullName, "update.json");
        File.WriteAllText(description, (string)await Run(GeneratorMode.GENERATE, g => g.GenerateJsonAsync(_app, new[] { "skip.cfg" })));
        // Four changes, one of each kind: a.txt grows to 4 bytes, b.txt keeps 3 bytes with other
        // content, c.txt is removed and e.txt is added.
        File.WriteAllText(Path.Combine(_app.FullName, "a.txt"), "abcd");
        File.WriteAllText(Path.Combine(_app.FullName, "b.txt"), "xyz");
        File.Delete(Path.Combine(_app.FullName, "c.txt"));
        File.WriteAllText(Path.Combine(_app.FullName, "e.txt"), "new");

        var issues = (List<string>)await Run(GeneratorMode.VERIFY, g => g.VerifyJsonAsync(_app, new FileInfo(description), new[] { "skip.cfg" }));

        // Exactly four issues, so the size mismatch of a.txt is reported alone, with no separate
        // checksum message.
        Assert.Equal(4, issues.Count);
        Assert.Contains("Размер файла \"a.txt\" (4) отличается от указанного (3) в файле описания.", issues);
        Assert.Contains("Не совпадает контрольная сумма файла \"b.txt\".", issues);
        Assert.Contains("Файл \"e.txt\" отсутствует в файле описания.", issues);
        Assert.Contains("Файл \"c.txt\" из описания отсутствует в обновлении.", issues);
    }

    [Fact]
    public async Task Verify_reports_unreadable_description_as_result()
    {
        var description = Path.Combine(_root.FullName, "bad.json");
        File.WriteAllText(description, "{ not json");

        // An unreadable description is not thrown; the error comes back through Completed as the
        // result.
        var result = await Run(GeneratorMode.VERIFY, g => g.VerifyJsonAsync(_app, new FileInfo(description), Array.Empty<string>()));

        // The JSON parse error is wrapped in an InvalidOperationException.
        Assert.IsType<JsonReaderException>(Assert.IsType<InvalidOperationException>(result).InnerException);
    }
}
