using Allabex.Core.WebNext.Models;
using Allabex.WebNext.Core.EOD;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// A file exported by the data exchange is downloaded by its export session and name; a name with
/// no file behind it is not served.
/// </summary>
public class EodDownloadTests
{
    [Fact]
    public async Task ExportedFileIsServedAndAMissingOneIsNot()
    {
        var session = "s" + Guid.NewGuid().ToString("N");
        var path = Allabex.WebNext.Core.PathProvider.EodUnloadFilePathPhis(session, "routes.xml");
        try
        {
            await File.WriteAllTextAsync(path, "<routes/>");

            var model = new EODDownloadModel(NullLogger.Instance, "routes.xml", session);
            Assert.True(model.IsValid());
            Assert.IsType<FileActionResult>(await model.GetFileAsync(default));
            Assert.False(new EODDownloadModel(NullLogger.Instance, "other.xml", session).IsValid());
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(path)!, true);
        }
    }
}
