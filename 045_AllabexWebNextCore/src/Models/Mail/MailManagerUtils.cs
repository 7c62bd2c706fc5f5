using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core.Models.Mail;

/// <summary>
/// Folders of the files of the mail messages a user opened (under the application's data,
/// "MailIncomes/&lt;client id&gt;", a folder per message), and where each attachment was written
/// (kept in the session storage).
/// </summary>
public static class MailManagerUtils
{
    /// <summary>
    /// The user's folder of mail files; made when create is set.
    /// </summary>
    public static string GetIncomesDirectory(UserSession userSession, bool create)
    {
        var folder = Path.Combine(PathProvider.ApplicationDataPath, "MailIncomes", userSession.ClientId);
        if (create)
            Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// The folder of the files of one message, made when missing.
    /// </summary>
    public static string GetMailDataDirectory(UserSession userSession, int mailId)
    {
        var folder = Path.Combine(GetIncomesDirectory(userSession, true), mailId.ToString());
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Key of an attachment of a message: "&lt;mail id&gt;_&lt;attachment id&gt;".
    /// </summary>
    public static string UidCache(int mailId, int attachId)
    {
        return $"{mailId}_{attachId}";
    }

    /// <summary>
    /// Where the attachment was written for the user; null when it was not.
    /// </summary>
    public static Task<string> GetAttachPathAsync(UserSession userSession, ISessionStorage sessionStorage, int mailId, int attachId, CancellationToken cancellationToken = default)
    {
        return sessionStorage.GetAsync<string>(userSession.ClientId, AttachKey(mailId, attachId), cancellationToken);
    }

    /// <summary>
    /// Keeps where the attachment was written for the user.
    /// </summary>
    public static Task SaveAttachPathAsync(UserSession userSession, ISessionStorage sessionStorage, int mailId, int attachId, string path, CancellationToken cancellationToken = default)
    {
        return sessionStorage.PutAsync(userSession.ClientId, AttachKey(mailId, attachId), path, cancellationToken);
    }

    private static string AttachKey(int mailId, int attachId) => "mailattach_" + UidCache(mailId, attachId);
}
