/*
 * Serves the mail operations of one user session: it loads the mailbox, marks, deletes and
 * re-flags messages, opens a single message, sends mail and stores uploaded files. Every backend
 * call goes through an IProxy<TAdapter>.ExecuteAsync call, with CommandArguments built from the
 * session captured in the constructor. Opening a message writes its attachments to disk and
 * records their paths through MailManagerUtils and session storage. GetAttachAsync reads those
 * paths first, and falls back to files whose names carry a uid-cache prefix. Uploads saved by
 * SaveFilesAsync land in the incomes path, which GetMailDataByClientAsync later reads back when it
 * builds an outgoing message.
 */
using System.Collections.Concurrent;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.MailManager;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.MailManager;
using Allabex.Core.DomainObjects.Results;
using Allabex.DbClient;
using Allabex.MailService.Common;
using Allabex.MailService.Common.Enums;
using Allabex.MailService.Common.Utils;
using Allabex.Utilities;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Models.Mail;
using Allabex.WebNext.Core.Services.StampGenerator;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core;

public class MailManager : IDefaultMailManager
{
    private readonly ISessionStorage m_sessionStorage;
    private readonly IStampGenerator m_stampGenerator;
    private readonly UserSession m_userSession;
    private readonly IProxy<MailGroupAdapter> m_mailGroupProxy;
    private readonly IProxy<MailListAdapter> m_mailListProxy;
    private readonly IProxy<MailEditAdapter> m_mailEditProxy;
    private readonly IProxy<MailDbInfoAdapter> m_mailDbInfoProxy;
    private readonly IProxy<SettingsAdapter> m_settingsProxy;
    private readonly ILogger<MailManager> m_logger;

    public MailManager(IProxy<SettingsAdapter> settingsProxy,
        ISessionStorage sessionStorage,
        IUserSessionAccessor userSessionAccessor,
        ILoggerFactory loggerFactory,
        IStampGenerator stampGenerator,
        IProxy<MailGroupAdapter> mailGroupProxy,
        IProxy<MailDbInfoAdapter> mailDbInfoProxy,
        IProxy<MailListAdapter> mailListProxy,
        IProxy<MailEditAdapter> mailEditProxy)
    {
        m_settingsProxy = settingsProxy;
        m_sessionStorage = sessionStorage;
        m_mailGroupProxy = mailGroupProxy;
        m_mailDbInfoProxy = mailDbInfoProxy;
        m_mailListProxy = mailListProxy;
        m_mailEditProxy = mailEditProxy;
        // The session is read once here, so every later call acts for this snapshot of the user
        // rather than re-reading the accessor.
        m_userSession = userSessionAccessor.UserSession;
        m_stampGenerator = stampGenerator;
        m_logger = loggerFactory.CreateLogger<MailManager>();
    }

    /// <summary>
    /// Errors are logged and swallowed, so a failed load returns an empty MailBox whose Mgo is
    /// unset, the same object shape as before the call.
    /// </summary>
    public async Task<MailBox> LoadDataAsync(long stamp = -1, CancellationToken cancellationToken = default)
    {
        var mailBox = new MailBox();
        try
        {
            var arguments = CoreManager.CreateCommandArguments(m_userSession, stamp, m_userSession.ClientId);

            mailBox.Mgo = await m_mailGroupProxy.ExecuteAsync(a => a.LoadOutcomeAsync(arguments, cancellationToken), cancellationToken);

            // For each message, TextBody is derived and then Body is blanked, so only TextBody
            // carries content to the caller. A null or whitespace-only body leaves TextBody as
            // loaded.
            foreach (var i in mailBox.Mgo.Messages)
            {
                i.Body ??= string.Empty;
                if (!string.IsNullOrWhiteSpace(i.Body))
                {
                    // RTF is detected only by the literal prefix: a body starting "{\rtf1" goes
                    // through the stripper, while "Hello" is copied as is.
                    i.TextBody = i.Body.StartsWith(@"{\rtf")
                        ? RichTextStripper.StripRichTextFormat(i.Body)
                        : i.Body;
                }

                i.Body = string.Empty;
            }
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, nameof(LoadDataAsync));
        }

        return mailBox;
    }

    public async Task<MailDbInfo> GetDbInfo(CancellationToken cancellationToken = default)
    {
        var arguments = CoreManager.CreateCommandArguments(m_userSession);
        return await m_mailDbInfoProxy.ExecuteAsync(a => a.LoadOutcomeAsync(arguments, EmptyIdentifier.Instance, cancellationToken), cancellationToken);
    }

    /// <summary>
    /// Marks the given ids as read through the list adapter's confirm call; MailSelectedAsync
    /// relies on this before it recounts unread mail.
    /// </summary>
    public async Task<QueryResult> ReadMailAsync(List<int> ids, CancellationToken cancellationToken = default)
    {
        var arguments = CoreManager.CreateCommandArguments(m_userSession);
        return await m_mailListProxy.ExecuteAsync(a => a.ConfirmMailAsync(arguments, ids, cancellationToken), cancellationToken);
    }

    public async Task<List<int>> DeleteMailAsync(string[] sids, int type, CancellationToken cancellationToken = default)
    {
        var arguments = CoreManager.CreateCommandArguments(m_userSession);
        return await DeleteMailAsync(arguments, sids, type, cancellationToken);
    }

    /// <summary>
    /// Each sid that parses as an int is loaded; empty or non-numeric sids are skipped silently.
    /// Ids whose message loads are removed in one backend call, and ids that load nothing are
    /// returned. Example: with sids ["5","x","9"], where 9 has no message, 5 is removed and [9] is
    /// returned. A duplicate sid is loaded and passed twice.
    /// </summary>
    public async Task<List<int>> DeleteMailAsync(CommandArguments args, string[] sids, int type, CancellationToken cancellationToken = default)
    {
        var ids = new List<MailData>();
        var missingIds = new List<int>();

        foreach (var sid in sids)
        {
            if (!string.IsNullOrEmpty(sid) && int.TryParse(sid, out int id))
            {
                var mailData = await GetMailDataByIdAsync(args, id, cancellationToken);
                if (mailData != null)
                {
                    ids.Add(mailData);
                }
                else
                {
                    missingIds.Add(id);
                }
            }
        }

        // The remove call is skipped when no message was found, so an all-missing request touches
        // nothing.
        if (ids.Count > 0)
        {
            await m_mailListProxy.ExecuteAsync(a => a.RemoveMailAsync(args, ids, (EmailType)type, cancellationToken), cancellationToken);
        }

        return missingIds;
    }

    /// <summary>
    /// Returns null when the outcome or its Message is null; DeleteMailAsync treats that as a
    /// missing id.
    /// </summary>
    private async Task<MailData> GetMailDataByIdAsync(CommandArguments args, int id, CancellationToken cancellationToken = default)
    {
        var meo = await m_mailEditProxy.ExecuteAsync(a => a.LoadOutcomeAsync(args, new MailEditIdentifier { ID = id }, cancellationToken), cancellationToken);
        return meo?.Message;
    }

    public async Task<object> SaveStatusAsync(string id, string status, CancellationToken cancellationToken = default)
    {
        // Unlike most calls here, these arguments are built directly from the data source, with
        // the raw id and status strings attached.
        var args = new CommandArguments(m_userSession.DataSource)
        {
            Arguments = new object[] { id, status }
        };
        // int.Parse throws FormatException for a non-numeric id before any backend call is made.
        return await m_mailListProxy.ExecuteAsync(a => a.SetStatusAsync(args, int.Parse(id), status, cancellationToken), cancellationToken);
    }

    /// <summary>
    /// Counts unread incoming mail from the first table of the result, and returns null when no
    /// table comes back. Example: with three rows, one of whose STATE equals MailState.Important,
    /// NotReadInbox is 3 and NotReadInboxImportant is 1.
    /// </summary>
    private async Task<MailBox> GetNoReadIncomeStatеDataAsync(UserSession userSession, CancellationToken cancellationToken = default)
    {
        var mailBox = new MailBox();
        var arguments = CoreManager.CreateCommandArguments(userSession);
        var ds = await m_mailListProxy.ExecuteAsync(a => a.GetNoReadIncomeStatеListAsync(arguments, cancellationToken), cancellationToken);

        var data = ds.Data;
        if (data.Tables.Count == 0)
        {
            return null;
        }

        mailBox.NotReadInbox = data.Tables[0].Rows.Count;
        mailBox.NotReadInboxImportant = data.Tables[0].Rows.Cast<DataRow>().Sum(row => Utils.IsStringsEqual(row["STATE"], (int)MailState.Important) ? 1 : 0);
        return mailBox;
    }

    public async Task<MailSelectedDto> MailSelectedAsync(int id, string read, bool upload, CancellationToken cancellationToken = default)
    {
        var result = new MailSelectedDto();

        // read is compared through Utils.IsStringsEqual against 1; only then is the message
        // confirmed.
        bool needConfirm = Utils.IsStringsEqual(read, 1);
        if (needConfirm)
        {
            var ids = new List<int> { id };
            await ReadMailAsync(ids, cancellationToken);
        }
        // The counters are fetched after the confirm call so they already exclude this message;
        // when nothing was confirmed, MailBox stays null.
        result.MailBox = needConfirm ? await GetNoReadIncomeStatеDataAsync(m_userSession, cancellationToken) : null;
        result.MailData = await GetMailDataAsync(id, upload, cancellationToken);
        return result;
    }

    /// <summary>
    /// Removes the session's incomes directory, if it exists, together with any attachment files
    /// cached in it.
    /// </summary>
    public void ClearIncomes()
    {
        var dir = MailManagerUtils.GetIncomesDirectory(m_userSession, false);

        if (Directory.Exists(dir))
        {
            dir.DeleteDirectory();
        }
    }

    /// <summary>
    /// Resolves an attachment file in this order: the path stored in session storage, then a cached
    /// file in the incomes directory, then the message loaded from the database and written out. It
    /// returns null if the incomes directory is absent, the message or attachment is not found, or
    /// the user has no access. Exceptions are logged and also give null.
    /// </summary>
    public async Task<FileInfo> GetAttachAsync(int mailId, int attachId, CancellationToken cancellationToken)
    {
        try
        {
            var incomesDirectory = MailManagerUtils.GetIncomesDirectory(m_userSession, true);
            if (!Directory.Exists(incomesDirectory))
            {
                return null;
            }

            var path = await MailManagerUtils.GetAttachPathAsync(m_userSession, m_sessionStorage, mailId, attachId, cancellationToken);
            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
            {
                return new FileInfo(path);
            }

            var uidCache = MailManagerUtils.UidCache(mailId, attachId);

            var files = Directory.GetFiles(incomesDirectory, uidCache + "_*");
            if (files.Length > 0)
            {
                return new FileInfo(files[0]);
            }

            // Here general view means a system administrator working in a database other than the
            // connection's own. GetMailDataAsync uses a different test.
            var isGeneralView = m_userSession.ConnectionSettings.UserIsSysAdmin &&
                                m_userSession.DataBase != m_userSession.DataSource.Connection.DataBase;
            var args = new CommandArguments(m_userSession.DataSource);
            var md = (await m_mailEditProxy.ExecuteAsync(a => a.LoadOutcomeAsync(args, new MailEditIdentifier
            {
                ID = mailId
            }, cancellationToken), cancellationToken))?.Message;
            if (md == null)
            {
                return null;
            }

            // Read access requires the session user to be the sender or one of the recipients,
            // unless general view is on.
            var allowRead = md.SendTo.Exists(sendTo => sendTo.Uid == m_userSession.Id) || md.Sender.Uid == m_userSession.Id;
            if (!isGeneralView && !allowRead) return null;

            var lst = md.AttachedFiles;
            if (lst != null && lst.Count > 0)
            {
                var attach = md.AttachedFiles.FirstOrDefault(f => f.ID == attachId);
                if (attach != null)
                {
                    var filePath = new FileInfo(Path.Combine(incomesDirectory, uidCache + "_" + attach.Name));
                    await using var fs = File.Create(filePath.FullName);
                    await fs.WriteAsync(attach.Data, 0, attach.Data.Length, cancellationToken);
                    return filePath;
                }
            }
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, nameof(GetAttachAsync));
            return null;
        }

        return null;
    }

    /// <summary>
    /// Loads a message, checks access, writes attachments to disk, derives TextBody and, if needed,
    /// verifies the signature. Unlike LoadDataAsync, Body is kept. Returns null if the message is
    /// missing or access is denied.
    /// </summary>
    public async Task<MailData> GetMailDataAsync(int id, bool upload = false, CancellationToken cancellationToken = default)
    {
        // General view here needs a system administrator and an application running in
        // SysAdminOnly mode.
        var isGeneralView = m_userSession.ConnectionSettings.UserIsSysAdmin && WebApplicationContext.Current.SysAdminOnly;
        var data = await m_mailEditProxy.ExecuteAsync(a => a.LoadOutcomeAsync(
            new CommandArguments(m_userSession.DataSource), new MailEditIdentifier
            {
                ID = id,
                IsGeneralViewMode = isGeneralView
            }, cancellationToken), cancellationToken);
        var md = data?.Message;
        if (md == null)
        {
            return null;
        }

        var allowRead = md.SendTo.Exists(sendTo => sendTo.Uid == m_userSession.Id) || md.Sender.Uid == m_userSession.Id;
        if (!isGeneralView && !allowRead) return null;

        await ProcessMailAttachedFiles(md, upload, cancellationToken);

        md.Body ??= string.Empty;
        md.TextBody = md.Body.StartsWith(@"{\rtf") ? RichTextStripper.StripRichTextFormat(md.Body) : md.Body;
        // The signature is checked when a status is already set or a hash is stored, so a mail
        // that was signed but not yet checked is still verified.
        if (md.SignMailInfo.SignStatus != MailSignStatus.None || !string.IsNullOrEmpty(md.SignMailInfo.Hash))
        {
            await ProcessMailSignatureAsync(md, cancellationToken);
        }

        return md;
    }

    /// <summary>
    /// Writes each attachment into the message's data directory and records its path in session
    /// storage. It then sets Data to null, so the bytes are not returned with the message. With
    /// upload set, names gain the "upload_" prefix, which GetMailDataByClientAsync strips again
    /// when the file is re-attached.
    /// </summary>
    private async Task ProcessMailAttachedFiles(MailData md, bool upload = false, CancellationToken cancellationToken = default)
    {
        var attachedFiles = md.AttachedFiles;
        if (attachedFiles != null && attachedFiles.Count > 0)
        {
            var mailDir = MailManagerUtils.GetMailDataDirectory(m_userSession, md.ID);
            var uploadPrefix = upload ? "upload_" : "";

            foreach (var file in md.AttachedFiles)
            {
                try
                {
                    // An attachment without bytes is skipped and gets no UidCache.
                    if (file.Data == null)
                    {
                        continue;
                    }

                    file.UidCache = MailManagerUtils.UidCache(md.ID, file.ID);
                    var fileName = uploadPrefix + file.Name;
                    fileName = UtilsFile.ReplaceInvalidCharacters(fileName);
                    string filePath = mailDir.GetValidFilePath(fileName);
                    // An existing file that cannot be deleted is left as is; the attachment loses
                    // its Data and no path is recorded.
                    if (File.Exists(filePath) && !filePath.DeleteFile())
                    {
                        file.Data = null;
                        continue;
                    }

                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        await using (FileStream fs = File.Create(filePath))
                        {
                            await fs.WriteAsync(file.Data.AsMemory(0, file.Data.Length), cancellationToken);
                            await MailManagerUtils.SaveAttachPathAsync(m_userSession, m_sessionStorage, md.ID, file.ID, filePath, cancellationToken);
                        }
                    }

                    file.Data = null;
                }
                catch (Exception ex)
                {
                    m_logger.LogError(ex, "An error occured while processing mail attached file: {Name}", file.Name);
                }
            }
        }
    }

    /// <summary>
    /// Replaces SignMailInfo with the backend's check result. For any status other than None, it
    /// renders a PNG stamp and places it as an inline base64 img ahead of TextBody. Errors are
    /// logged, and the mail is returned without a stamp.
    /// </summary>
    private async Task ProcessMailSignatureAsync(MailData md, CancellationToken cancellationToken)
    {
        try
        {
            var arguments = CoreManager.CreateCommandArguments(m_userSession);
            md.SignMailInfo = (await m_mailListProxy.ExecuteAsync(a => a.CheckMailAsync(arguments, md.ID, cancellationToken), cancellationToken)).Value;
            if (md.SignMailInfo.SignStatus != MailSignStatus.None)
            {
                // The sign date is formatted as day, full month name, year and 24-hour time, using
                // the current thread culture.
                var stampB64 = m_stampGenerator.RenderEDSStamp(string.Empty, "Png", true, md.SignMailInfo.Signer, md.SignMailInfo.SignSerial, md.SignMailInfo.SignPeriod,
                    md.SignMailInfo.SignDate.ToString("d MMMM yyyy HH:mm"));
                md.TextBody = "<img src=\"data:image/png;base64," + stampB64 + "\"> " + md.TextBody;
                // The IsNotCorrect status gets a fixed warning sentence in front of the backend
                // text. Line breaks are then removed, and a null or empty text becomes "".
                md.SignMailInfo.SignStatusText = md.SignMailInfo.SignStatus == MailSignStatus.IsNotCorrect
                    ? "Имеются затруднения, относящиеся к подписи. " + md.SignMailInfo.SignStatusText
                    : md.SignMailInfo.SignStatusText;
                md.SignMailInfo.SignStatusText =
                    string.IsNullOrEmpty(md.SignMailInfo.SignStatusText) ? "" : md.SignMailInfo.SignStatusText.Replace("\r", "").Replace("\n", "");
            }
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, nameof(ProcessMailSignatureAsync));
        }
    }

    /// <summary>
    /// Paths are normalized with GetFullPath before comparison, so "..\" segments cannot step out
    /// of the directory unnoticed. A path passes if it equals the upload path computed for its own
    /// file name, or lies inside the incomes directory. The trailing separator matters: with
    /// "C:\x\in" the prefix becomes "C:\x\in\", so "C:\x\inbox\a" does not match. Comparisons
    /// ignore case.
    /// </summary>
    private bool IsAllowedSourceFile(string path)
    {
        var fullPath = Path.GetFullPath(path);
        var uploadPath = Path.GetFullPath(PathProvider.IncomesFilesPathPhis(m_userSession, Path.GetFileName(fullPath)));
        if (string.Equals(fullPath, uploadPath, StringComparison.OrdinalIgnoreCase)) return true;
        var incomesDir = Path.GetFullPath(MailManagerUtils.GetIncomesDirectory(m_userSession, false))
            .TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return fullPath.StartsWith(incomesDir, StringComparison.OrdinalIgnoreCase);
    }
    
    /// <summary>
    /// Builds the message and its hash, then takes one of three paths. If CheckSign is set and the
    /// setting starts with "1", it returns the hash bytes in base64 and sends nothing. If CheckSign
    /// is set but the setting does not start with "1", it sends the mail unsigned. If a Signature
    /// is supplied, it fills SignMailInfo before sending. A successful send returns ["sended"].
    /// </summary>
    public async Task<object> SendMailAsync(string id, string theme, string body, string state, string[] filesList, MailRelatedDocumentInfoDto[] reldocs,
        int[] uids, string names, bool isDraft = false, MailSignInfo signInfo = null, CancellationToken cancellationToken = default)
    {
        var md = await GetMailDataByClientAsync(id, theme, body, state, filesList, reldocs, uids, names, cancellationToken);
        var hash = MailDataUtils.GetHash(md);

        if (signInfo != null)
        {
            if (signInfo.CheckSign)
            {
                // подпись на сервере
                var nastrUseEDS  = await UsersSettings.GetObjPropValueAsync(m_userSession, m_settingsProxy, "NASTR_PM_USE_EDS", "CASE_VALUE");
                // The hash is converted to bytes with the data source's signing encoding, so the
                // client receives exactly the bytes the server uses.
                var hashBytes = DataSourceMixin.GetSigningEncoding(m_userSession.DataSource).GetBytes(hash);

                if (nastrUseEDS!.StartsWith("1"))
                {
                    return new { valid = true, hash = Convert.ToBase64String(hashBytes) };
                }
            }
            else if (!string.IsNullOrEmpty(signInfo.Signature))
            {
                md.SignMailInfo.SignSerial = signInfo.Serial;
                md.SignMailInfo.SignDate = DateTime.Now;
                // The period string reads "с dd.MM.yyyy по dd.MM.yyyy ", including the trailing
                // space.
                md.SignMailInfo.SignPeriod =
                    $"с {Allabex.Utilities.Utils.ConvertToDateTime(signInfo.NotBefore):dd.MM.yyyy} " +
                    $"по {Allabex.Utilities.Utils.ConvertToDateTime(signInfo.NotAfter):dd.MM.yyyy} ";
                md.SignMailInfo.Signature = signInfo.Signature;
                md.SignMailInfo.Hash = hash;
            }
        }

        var ca = new CommandArguments(m_userSession.DataSource);
        await m_mailListProxy.ExecuteAsync(a => a.SendMailAsync(ca, md, isDraft, cancellationToken), cancellationToken);
        return new[] { "sended" };
    }
    
    /// <summary>
    /// Builds an outgoing MailData from client fields. int.Parse throws on a non-numeric id or
    /// state, and an empty state means Normal. Attachments come from existing, allowed files;
    /// related documents are copied over; recipients pair uids with comma-separated names by index.
    /// </summary>
    private async Task<MailData> GetMailDataByClientAsync(string id, string theme, string body, string state, string[] filesList, MailRelatedDocumentInfoDto[] reldocs,
        int[] uids, string names, CancellationToken cancellationToken = default)
    {
        var m_mailMessage = new MailData
        {
            ID = int.Parse(id),
            Theme = theme,
            TextBody = body,
            Body = body,
            State = Utils.IsStringEmpty(state) ? MailState.Normal : (MailState)int.Parse(state),
            Sender = new MailUserInfoDto
            {
                Uid = m_userSession.Id,
                DisplayName = m_userSession.Name
            },
            Type = EmailType.External
        }; // save external mail

        // собираем все вложения
        foreach (string file in filesList)
        {
            var sourceFile = file;
            // A name that already exists as a file is used directly; otherwise it is mapped into
            // the session's incomes path.
            var isvirt = File.Exists(sourceFile);

            sourceFile = isvirt ? sourceFile : PathProvider.IncomesFilesPathPhis(m_userSession, sourceFile);
            // A file that is missing or outside the allowed locations is skipped silently rather
            // than rejected.
            if (File.Exists(sourceFile) && IsAllowedSourceFile(sourceFile))
            {
                await using var readStream = File.OpenRead(sourceFile);
                var bytes = await UtilsFile.ReadAsyncFull(readStream, cancellationToken);
                // ID -1 marks a new attachment, and every "upload_" occurrence is stripped from
                // the name set by ProcessMailAttachedFiles.
                m_mailMessage.AttachedFiles.Add(new MailAttachedFileInfoDto
                {
                    ID = -1,
                    Name = Path.GetFileName(file.Replace("upload_", "")),
                    Data = bytes
                });
            }
        }

        if (reldocs != null)
        {
            foreach (var rootDoc in reldocs)
            {
                m_mailMessage.RelatedDocuments.Add(rootDoc);
            }
        }

        // names must split into at least as many parts as uids has entries, or indexing throws. A
        // display name containing a comma shifts every later pairing.
        var ar_names = names.Split(',');
        for (var i = 0; i < uids.Length; i++)
            if (!Utils.IsStringEmpty(uids[i]))
                m_mailMessage.SendTo.Add(new MailUserInfoDto
                {
                    Uid = uids[i],
                    DisplayName = ar_names[i],
                    ExternalMailAddress = ar_names[i]
                });

        return m_mailMessage;
    }

    public async Task<HtmlResult> GetMailMessageDocAsync(List<string[]> values, CancellationToken cancellationToken = default)
    {
        var result = await m_mailListProxy.ExecuteAsync(a => a.GetMailMessageDocAsync(new CommandArguments(m_userSession.DataSource), values, cancellationToken), cancellationToken);
        return result;
    }

    /// <summary>
    /// Throws when the request has no files. For each file, it keeps the last path segment after
    /// turning backslashes into slashes and replaces spaces with underscores. An existing file of
    /// that name is overwritten. Example: "C:\docs\my file.pdf" is saved as "my_file.pdf". Entries
    /// with an empty file name are skipped.
    /// </summary>
    public async Task<object> SaveFilesAsync(HttpContext context, CancellationToken cancellationToken = default)
    {
        var files = context.Request.Form.Files;

        if (Utils.IsStringsEqual(files.Count, 0)) throw new Exception("Нет файла [Request.Files=0]");

        var result = new List<string[]>();
        for (var i = 0; i < files.Count; i++)
        {
            var postedFile = files[i];
            var fullPath = postedFile.FileName;
            if (Utils.IsStringEmpty(fullPath)) continue;
            var fnParts = fullPath.Replace("\\", "/").Split('/');
            var fileName = fnParts[fnParts.Length - 1].Replace(" ", "_");
            var filePath = PathProvider.IncomesFilesPathPhis(m_userSession, fileName);

            if (File.Exists(filePath)) File.Delete(filePath);
            await using (var fileStream = new FileStream(filePath, FileMode.Create))
            {
                await postedFile.CopyToAsync(fileStream, cancellationToken);
            }
            var id = Guid.NewGuid().ToString();
            // The path is stored under a fresh GUID plus "filepath", and the GUID is returned so
            // the client can refer to the upload later.
            await m_sessionStorage.PutAsync(m_userSession.ClientId, id + "filepath", filePath);
            // Each result row holds the form field name, the physical path, the virtual path and
            // the GUID, in that order.
            result.Add(new[] { postedFile.Name, filePath, PathProvider.IncomesFilesPathVirt(context, m_userSession, fileName), id });
        }

        return result;
    }

    /// <summary>
    /// Returns [sender, receiver] text built from the address-group table, and int.Parse throws on
    /// a non-numeric id. Every entry ends with a comma, including the last.
    /// </summary>
    public async Task<object> GetSendToFromTextAsync(string id, string type, CancellationToken cancellationToken = default)
    {
        var arguments = CoreManager.CreateCommandArguments(m_userSession);
        var ro = await m_mailEditProxy.ExecuteAsync(a => a.GetAddrGroupAsync(arguments, int.Parse(id), cancellationToken), cancellationToken);
        DataRow[] drs = ro.Data.Tables[0].Select("ADDRESSEE_TYPE = 1");
        string receiver = "";
        string sender = "";
        // A group containing "(" is cut to "(" plus the text after the first "(". For example,
        // "Dept (Sales)" gives "(Sales)", while "Sales" stays "Sales". Receiver names are not
        // trimmed.
        receiver = drs.Aggregate(receiver,
            (current, dr) => current
                             + $"{dr["ADDRESSEE_NAME"]}{(dr["ADDRESSEE_GROUP"].ToString().IndexOf("(", StringComparison.Ordinal) == -1
                                 ? dr["ADDRESSEE_GROUP"].ToString().Trim() : ("(" + dr["ADDRESSEE_GROUP"].ToString().Split('(')[1]).Trim())},");

        // The sender is filled only for type 0 or 1, and only the first ADDRESSEE_TYPE 0 row is
        // used; otherwise it stays "".
        if (Utils.IsStringsEqual(type, 1) || Utils.IsStringsEqual(type, 0))
        {
            DataRow[] drt = ro.Data.Tables[0].Select("ADDRESSEE_TYPE = 0");
            if (drt.Length != 0)
                sender = $"{drt[0]["ADDRESSEE_NAME"].ToString().Trim()}{(drt[0]["ADDRESSEE_GROUP"].ToString().IndexOf("(", StringComparison.Ordinal) == -1
                    ? drt[0]["ADDRESSEE_GROUP"].ToString().Trim()
                    : "(" + drt[0]["ADDRESSEE_GROUP"].ToString().Split('(')[1])},";
        }

        return new[]
        {
            sender,
            receiver
        };
    }
}
