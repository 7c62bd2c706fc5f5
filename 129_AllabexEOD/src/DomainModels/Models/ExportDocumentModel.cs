/*
 * Runs an export in one or two steps that share state held in the model. BeginExportAsync reads
 * each export object's protocol and documents, writes every document as a temporary file and keeps
 * the pairs of protocol and file in m_files. If any protocol needs signing, it stops and returns
 * the files to sign; otherwise it delivers them at once. ContinueExportAsync then takes one of two
 * things: the signatures, which it adds as ".sig" files before delivering, or the client's report
 * of saved files, which ends the export. Both public steps delete the temporary folder when they
 * throw.
 */
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.DbClient;
using Allabex.EOD.Core.Service.Data;
using Allabex.EOD.DomainObjects;

namespace Allabex.EOD.DomainModels.Models;

/// <summary>
/// Export of documents to files by exchange protocols. Each document of an export object becomes a
/// file named by its protocol's mask (content UTF-8), made in a temporary folder of the export that
/// is removed when the export ends. When a protocol needs signing, the user first
/// signs the files (<see cref="SignedExportFiles"/>) and a ".sig" file with each signature goes
/// along. Files for the user come back as <see cref="ExportFiles"/> to be saved for download; files
/// for the server are written to its export folder (setting NASTR_EOD_EXPORT_DIR).
/// </summary>
public class ExportDocumentModel : EodModelBase
{
    /// <summary>
    /// Set only by BreakExportAsync and checked only at the start of ContinueAsync, so a break ends
    /// the export at its next continuation, not in the middle of BeginAsync.
    /// </summary>
    private readonly CancellationTokenSource m_break = new();
    private event ProgressChangedEventHandler Progress;
    /// <summary>
    /// Filled by BeginAsync and extended with signature files by ContinueAsync. DeliverAsync reads
    /// it, and it is also used to map saved file names back to protocol codes. It is null until
    /// BeginAsync runs.
    /// </summary>
    private List<(EodProtocol Protocol, FileForSave File)> m_files;

    public ExportDocumentModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps, dbAccessProvider)
    {
    }

    /// <summary>
    /// Session of the export task the model works for.
    /// </summary>
    public Guid SessionId { get; set; }

    /// <summary>
    /// The model's identifier must be an ExportDocumentIdentifier; any other type makes this cast
    /// throw InvalidCastException.
    /// </summary>
    private ExportDocumentIdentifier ExportIdentifier => (ExportDocumentIdentifier)Identifier;

    /// <summary>
    /// Progress of the export; its UserState is a <see cref="LongCommandResult"/>.
    /// </summary>
    public void SubscribeWeb(ProgressChangedEventHandler handler)
    {
        Progress += handler;
    }

    public async Task<IEodResult> BeginExportAsync(object arguments = null, CancellationToken cancellationToken = default)
    {
        try
        {
            // On any exception the temporary files are removed before the exception is rethrown
            // unchanged, so a failed start leaves nothing in the session folder.
            return await BeginAsync(cancellationToken).ConfigureAwait(false);
        }
        catch
        {
            DeleteTempFolder();
            throw;
        }
    }

    public async Task<IEodResult> ContinueExportAsync(IContinueEodArgs args, object arguments = null, CancellationToken cancellationToken = default)
    {
        try
        {
            // As in BeginExportAsync, a failure here, such as a missing signature or bad Base64,
            // removes the session's temporary folder before rethrowing.
            return await ContinueAsync(args, cancellationToken).ConfigureAwait(false);
        }
        catch
        {
            DeleteTempFolder();
            throw;
        }
    }

    private async Task<IEodResult> BeginAsync(CancellationToken cancellationToken)
    {
        var objects = ExportIdentifier.ExportDocumentObjects;
        m_files = new List<(EodProtocol, FileForSave)>();
        for (var i = 0; i < objects.Count; i++)
        {
            var exportObject = objects[i];
            // Percent counts finished objects with integer division: with 3 objects the reports
            // are 0, 33 and 66. 100 comes only from the final report after delivery.
            Report($"Выгрузка документов {exportObject.ObjectCode}", i * 100 / objects.Count);
            // A protocol code given on the export object wins; without one, the object's export
            // protocol is looked up.
            var protocol = string.IsNullOrEmpty(exportObject.ProtocolCode)
                ? await Adapter.GetObjectProtocolAsync(exportObject.ObjectCode, EodProtocolDirection.Export, cancellationToken).ConfigureAwait(false)
                : await Adapter.GetProtocolAsync(exportObject.ProtocolCode, cancellationToken).ConfigureAwait(false);
            if (protocol == null)
                throw new SoftException($"Нет протокола выгрузки для объекта {exportObject.ObjectCode}");
            var documents = await Adapter.GetDocumentsAsync(exportObject.ObjectCode, exportObject.Links, cancellationToken).ConfigureAwait(false);
            // Links with no document found are skipped silently, and files follow the order of the
            // object's Links.
            foreach (var link in exportObject.Links.Where(documents.ContainsKey))
                m_files.Add((protocol, await TempFileAsync(protocol.FileName(link), Encoding.UTF8.GetBytes(documents[link]), cancellationToken).ConfigureAwait(false)));
        }
        // With nothing to export the result is a message with Result 1, and no temporary folder is
        // made.
        if (m_files.Count == 0)
            return new EodResult { HtmlResult = new HtmlResult("<p>Нет документов для выгрузки</p>") { Result = 1 } };

        // Files are grouped by protocol code, giving one signing entry per protocol, with the
        // settings taken from the first file's protocol in each group. Example: files a and b of
        // protocol P1 and c of P2, all needing signing, give two entries, [a, b] and [c].
        var toSign = m_files.Where(f => f.Protocol.NeedSign).GroupBy(f => f.Protocol.Code).ToList();
        if (toSign.Count > 0)
        {
            // Returning here pauses the export. Files whose protocol needs no signing stay in
            // m_files and are delivered with the signed ones once ContinueExportAsync gets the
            // signatures.
            return new SignedExportFiles
            {
                SignDate = DateTime.Now,
                SettingsAndSignedFiles = toSign.Select(group => new SettingsAndSignedFiles
                {
                    Settings = SignSettings(group.First().Protocol.SignSettings),
                    Files = group.Select(f => f.File).ToList()
                }).ToList()
            };
        }
        return await DeliverAsync(cancellationToken).ConfigureAwait(false);
    }

    private async Task<IEodResult> ContinueAsync(IContinueEodArgs args, CancellationToken cancellationToken)
    {
        // After a break every continuation ends with this message, whatever args holds.
        if (m_break.IsCancellationRequested)
            return new EodResult { HtmlResult = new HtmlResult("<p>Выгрузка прервана</p>") { Result = 1 } };
        switch (args)
        {
            // The client's report that it saved the files closes the export. Each protocol code is
            // found by file name in m_files; a name with no match gets a null code, since
            // FirstOrDefault returns a default tuple whose Protocol is null.
            case SaveFilesResult saved:
                DeleteTempFolder();
                Report("Выгрузка завершена", 100);
                return new EodResult
                {
                    HtmlResult = new HtmlResult($"<p>Выгружено файлов: {saved.SaveFileResults.Count}</p>"),
                    ProtocolResults = saved.SaveFileResults.Select(r => new ProtocolResult
                    {
                        ProtocolCode = m_files?.FirstOrDefault(f => f.File.FileName == r.FileName).Protocol?.Code,
                        FileName = r.FileName,
                        Uri = r.FileNameSaved
                    }).ToList()
                };
            case SignedExportFilesResult signed:
                var signatures = new List<(EodProtocol, FileForSave)>();
                // Every file that needs signing must have a non-empty signature matched by file
                // name. The first one missing throws, and the wrapper then deletes the temporary
                // folder.
                foreach (var (protocol, file) in m_files.Where(f => f.Protocol.NeedSign))
                {
                    var signature = signed.SignedFiles?.FirstOrDefault(s => s.FileName == file.FileName)?.Signature;
                    if (string.IsNullOrEmpty(signature))
                        throw new SoftException($"Не подписан файл {file.FileName}");
                    // The signature is Base64 text, decoded to bytes and written under the signed
                    // file's name with ".sig" added, e.g. "7.xml.sig".
                    signatures.Add((protocol, await TempFileAsync(file.FileName + ".sig", Convert.FromBase64String(signature), cancellationToken).ConfigureAwait(false)));
                }
                // Signature files are gathered apart and added after the loop, because adding to
                // m_files while enumerating it would throw InvalidOperationException.
                m_files.AddRange(signatures);
                return await DeliverAsync(cancellationToken).ConfigureAwait(false);
            default:
                throw new ArgumentException($"Выгрузка не продолжается с {args?.GetType().Name}", nameof(args));
        }
    }

    /// <summary>
    /// Files the export left on the server are offered for download where they are.
    /// </summary>
    public Task<IContinueEodArgs> DownloadExportFilesAsync(DownloadExportFiles exportFiles, CancellationToken cancellationToken = default)
    {
        // Builds the same kind of report the client sends after saving: each file name is the last
        // segment of its path, and the saved address is the full path.
        return Task.FromResult<IContinueEodArgs>(new SaveFilesResult
        {
            SaveFileResults = exportFiles.FilePaths.Select(path => new SaveFileResult(Path.GetFileName(path)) { FileNameSaved = path }).ToList()
        });
    }

    /// <summary>
    /// The files to sign: a table "files" of file names and contents (Base64).
    /// </summary>
    public Task<DataSet> GetSignData(List<SettingsAndSignedFiles> settingsAndSignedFiles, CancellationToken cancellationToken = default)
    {
        var table = new DataTable("files");
        table.Columns.Add("file_name", typeof(string));
        table.Columns.Add("data", typeof(string));
        // One row per file across all signing groups, in group order; the content is Base64 so the
        // table holds only text.
        foreach (var file in settingsAndSignedFiles.SelectMany(s => s.Files))
            table.Rows.Add(file.FileName, Convert.ToBase64String(file.ContentFile));
        var dataSet = new DataSet();
        dataSet.Tables.Add(table);
        return Task.FromResult(dataSet);
    }

    /// <summary>
    /// Stops the export: the next step ends it.
    /// </summary>
    public Task BreakExportAsync(CancellationToken cancellationToken = default)
    {
        // The token is cancelled before the folder goes, so any continuation after this call
        // returns the break message.
        m_break.Cancel();
        DeleteTempFolder();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Leaves one result per address.
    /// </summary>
    public void ClearDuplicateUri(List<ProtocolResult> protocolResults)
    {
        var seen = new HashSet<string>();
        // HashSet.Add returns false for an address already seen, so the first result with each Uri
        // stays and later ones go; results with a null Uri are all kept. Example: Uris x, null, x,
        // null leave x, null, null.
        protocolResults?.RemoveAll(r => r.Uri != null && !seen.Add(r.Uri));
    }

    public async Task<string> GetExportMaketCodeAsync(string protocolCode, CancellationToken cancellationToken = default)
    {
        var protocol = await Adapter.GetProtocolAsync(protocolCode, cancellationToken).ConfigureAwait(false);
        return protocol?.MaketCode;
    }

    private async Task<IEodResult> DeliverAsync(CancellationToken cancellationToken)
    {
        // For the client the files go back from memory; the temporary folder stays until the
        // client's save report or a break removes it.
        if (ExportIdentifier.Target == ExportTarget.Client)
            return new ExportFiles { Files = m_files.Select(f => f.File).ToList() };

        var folder = await SettingsAdapter.GetValueAsync((DbConnection)null, "NASTR_EOD_EXPORT_DIR", "CHAR_VALUE", -1, cancellationToken).ConfigureAwait(false);
        if (string.IsNullOrEmpty(folder))
            throw new SoftException("Не задана папка выгрузки на сервере (NASTR_EOD_EXPORT_DIR)");
        Directory.CreateDirectory(folder);
        var results = new List<ProtocolResult>();
        foreach (var (protocol, file) in m_files)
        {
            // Only the plain name is kept, so each file lands directly in the folder, overwriting
            // a file of the same name already there.
            var path = Path.Combine(folder, Path.GetFileName(file.FileName));
            await File.WriteAllBytesAsync(path, file.ContentFile, cancellationToken).ConfigureAwait(false);
            results.Add(new ProtocolResult { ProtocolCode = protocol.Code, FileName = file.FileName, Uri = path });
        }
        DeleteTempFolder();
        Report("Выгрузка завершена", 100);
        return new EodResult { HtmlResult = new HtmlResult($"<p>Выгружено файлов: {results.Count}</p>"), ProtocolResults = results };
    }

    /// <summary>
    /// One folder per session: format "N" writes the Guid as 32 hex digits with no hyphens, so
    /// models sharing a SessionId share the folder.
    /// </summary>
    private string TempFolder => Path.Combine(Path.GetTempPath(), "eod-export-" + SessionId.ToString("N"));

    /// <summary>
    /// The file in the export's temporary folder, its content kept in memory as well; named by its
    /// plain name (a link "2024/7" gives "7.xml"), as the server's export names it.
    /// </summary>
    private async Task<FileForSave> TempFileAsync(string fileName, byte[] content, CancellationToken cancellationToken)
    {
        Directory.CreateDirectory(TempFolder);
        var path = Path.Combine(TempFolder, Path.GetFileName(fileName));
        // A file with the same plain name in the folder is overwritten, while each returned
        // FileForSave keeps its own content in memory.
        await File.WriteAllBytesAsync(path, content, cancellationToken).ConfigureAwait(false);
        return new FileForSave { FileName = Path.GetFileName(fileName), TmpFileName = path, ContentFile = content };
    }

    private void DeleteTempFolder()
    {
        // The existence check lets deletion run again after an earlier one, as with a break
        // followed by a failing step; the true argument removes the files inside too.
        if (Directory.Exists(TempFolder))
            Directory.Delete(TempFolder, true);
    }

    private static Dictionary<string, string> SignSettings(string text)
    {
        // The three keys are always present, null unless the text sets them.
        var settings = new Dictionary<string, string> { ["ka"] = null, ["zkAll"] = null, ["zkEach"] = null };
        // Entries split on ';', each only at its first '=', with keys and values trimmed: "ka=1;
        // zkAll" gives ka "1", zkAll "" and zkEach null. A key given twice keeps its last value.
        foreach (var pair in (text ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)))
            settings[pair[0].Trim()] = pair.Length > 1 ? pair[1].Trim() : "";
        return settings;
    }

    private void Report(string message, int percent)
    {
        // Each report carries the percent twice: in the event args and in the LongCommandResult
        // passed as UserState.
        Progress?.Invoke(this, new ProgressChangedEventArgs(percent, new LongCommandResult(message, percent)));
    }
}
