/*
 * Exercises the GzDocument date helpers and string cipher over HTTP, the byte cipher directly
 * through CryptoManager, and the Gz discussion and FTP save queue actions. The HTTP tests run on a
 * freshly started host with no setup script, while the byte cipher test needs no host at all.
 */
using System.Text;
using Allabex.WebNext.GZ.Models.Utils;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The order-date helpers and the string cipher of GzDocumentController (also in bytes), a document's discussion and the
/// FTP save queue of GzController, over 049's schema.
/// </summary>
public class GzDocumentServiceTests
{
    [Fact]
    public async Task OrderDates_AreCountedFromTheDate_AndWorkingDaysBetweenSkipTheWeekend()
    {
        await using var host = await TorgiHost.StartAsync();

        // The same date and count give "0" under flag 3, while flag 1 counts calendar days: Friday
        // 1 March 2024 plus 5 is Wednesday 6 March.
        Assert.Equal("0", (await host.PostAsync("/GzDocument/GetNewDate", new { date = "2024-03-01", day = 5, flag = 3 })).Text);
        Assert.Contains("2024-03-06", (await host.PostAsync("/GzDocument/GetNewDate", new { date = "2024-03-01", day = 5, flag = 1 })).Text);
        // Counting 10 days from 1 March under flag 1 lands on 11 March.
        Assert.Contains("2024-03-11", (await host.PostAsync("/GzDocument/GetBetweenDays", new { date = "2024-03-01", day = 10, flag = 1, objectParameters = new { cDoc = "GZ_CONTRACT" } })).Text);
        // From Friday 1 March to Monday 11 March there are six working days once the two weekends
        // are dropped.
        Assert.Equal((200, "6"), await host.PostAsync("/GzDocument/GetDaysWithoutWknd", new { date1 = "2024-03-01", date2 = "2024-03-11", flag = 1 }));
    }

    [Fact]
    public async Task Cipher_DecryptsWhatItEncrypted()
    {
        await using var host = await TorgiHost.StartAsync();

        // The encrypted text from the first call goes back unchanged with the same password.
        var (_, encrypted) = await host.PostAsync("/GzDocument/Encrypt", new { data = "Контракт 1", password = "pw" });

        Assert.Equal((200, "Контракт 1"), await host.PostAsync("/GzDocument/Decrypt", new { data = encrypted, password = "pw" }));
    }

    [Fact]
    public void ByteCipher_DecryptsWhatItEncrypted()
    {
        // The string overload returns Base64 text, so it is decoded to bytes for the byte
        // overload, which must give back the UTF-8 bytes of the plain text.
        var encrypted = Convert.FromBase64String(CryptoManager.Encrypt("Контракт 1", "pw"));

        Assert.Equal(Encoding.UTF8.GetBytes("Контракт 1"), CryptoManager.Decrypt(encrypted, "pw"));
    }

    [Fact]
    public async Task DiscussionMessages_AreAddedToTheDocument_AndSavesToFtpQueued()
    {
        await using var host = await TorgiHost.StartAsync();

        // The Cyrillic message is escaped for the query string; the second call's answer lists
        // both messages in the order they were added.
        await host.PostAsync("/Gz/SetDiscussionMessage?code=GZ_CONTRACT&link=1&message=" + Uri.EscapeDataString("Согласовано"), new { });
        var (status, text) = await host.PostAsync("/Gz/SetDiscussionMessage?code=GZ_CONTRACT&link=1&message=" + Uri.EscapeDataString("Подписано"), new { });
        Assert.Equal(200, status);
        Assert.Equal(["Согласовано", "Подписано"], JArray.Parse(text).Select(m => (string)m["message"]));

        // The save is only queued, so the test reads the queue table; its select has no filter, so
        // exactly one task row is expected, carrying link 5.
        Assert.Equal(200, (await host.PostAsync("/Gz/SaveDocumentsToFtp?code=document_mode_primary_image&link=5", new { })).Status);
        Assert.Equal(5, await host.Database.ScalarAsync("select images_link from dbo.gz_save_to_ftp_tasks"));
    }
}
