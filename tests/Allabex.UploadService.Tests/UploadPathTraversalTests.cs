using System.Text;
using Allabex.UploadService;
using Allabex.UploadWebService;
using Allabex.WCF.Common;
using Allabex.WCF.UploadService.Common;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.UploadService.Tests;

public class UploadPathTraversalTests
{
    private static Stream Text(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

    /// <summary>079: a prefix with parent steps is refused as given (it was checked with its dots made underscores).</summary>
    [Fact]
    public void UploadValidator_refuses_a_prefix_with_parent_steps()
    {
        Assert.False(UploadValidator.ValidateFilePrefix("../u1", out _));
        Assert.True(UploadValidator.ValidateFilePrefix("ivan.petrov", out _));
    }

    /// <summary>079: a file name with folders and parent steps is stored by its last part in the user's own day folder.</summary>
    [Fact]
    public void A_file_name_with_folders_is_saved_by_its_last_part()
    {
        using var host = new UploadHost();
        var service = host.Services.GetRequiredService<IUploadService>();

        var link = service.SaveFile(new CredentialInfo { UserName = "u2" }, new TransferFileInfo { FileName = "a/../../u1/x.txt" }, Text("abc"), false, false);

        Assert.Matches(@"^UPLOADS[\\/]u2[\\/]\d+[\\/][0-9a-f]+_x\.txt$", link);
    }

    /// <summary>079: a part of such a name is kept in the uploading user's temp folder, not in another user's.</summary>
    [Fact]
    public void A_part_of_a_file_name_with_parent_steps_stays_in_the_users_temp()
    {
        using var host = new UploadHost();
        var service = host.Services.GetRequiredService<IUploadService>();

        service.SaveFileContent(new CredentialInfo { UserName = "u2" }, new TransferFileInfo { FileName = "a/../../u1/x.txt", Size = 6 },
            new FilePartContent { Content = Encoding.UTF8.GetBytes("abc") }, false, false);

        Assert.Null(service.GetUploadUncompletedFileInfo(new CredentialInfo { UserName = "u1" }, "x.txt"));
        Assert.Equal(3, service.GetUploadUncompletedFileInfo(new CredentialInfo { UserName = "u2" }, "x.txt").Size);
    }

    /// <summary>079: with deletion restricted, a drafts link that climbs back into the uploads is refused.</summary>
    [Fact]
    public void A_drafts_link_climbing_into_uploads_is_not_deleted()
    {
        using var host = new UploadHost();
        var service = host.Services.GetRequiredService<IUploadService>();
        var link = service.SaveFile(new CredentialInfo { UserName = "u4" }, new TransferFileInfo { FileName = "d.txt" }, Text("upload"), false, false);

        Assert.Throws<InvalidOperationException>(() => service.DeleteFile(@"DRAFTS\..\" + link));
        Assert.True(service.FileExist(link));
    }
}
