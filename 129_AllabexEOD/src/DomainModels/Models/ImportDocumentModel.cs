using System.ComponentModel;
using System.Net;
using System.Text;
using System.Xml.Linq;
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
/// Import of documents from files by an exchange protocol: each file becomes the document of the
/// protocol's object whose link is the file's name without extension. A protocol of XML files, or
/// the parameter ImportAsXml, has each file checked to be well-formed XML first.
/// </summary>
public class ImportDocumentModel : EodModelBase
{
    private static readonly HttpClient s_httpClient = new();
    private readonly CancellationTokenSource m_break = new();
    private event ProgressChangedEventHandler Progress;

    public ImportDocumentModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps, dbAccessProvider)
    {
    }

    public Guid SessionId { get; set; }

    public string ClientID { get; set; }

    public string TaskID { get; set; }

    public string EodID { get; set; }

    private ImportDocumentIdentifier ImportIdentifier => (ImportDocumentIdentifier)Identifier;

    /// <summary>
    /// Progress of the import; its UserState is a <see cref="LongCommandResult"/>.
    /// </summary>
    public void SubscribeWeb(ProgressChangedEventHandler handler)
    {
        Progress += handler;
    }

    /// <summary>
    /// Stops the import before its next file.
    /// </summary>
    public Task BreakImportAsync(CancellationToken cancellationToken = default)
    {
        m_break.Cancel();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Imports the files (full paths) read in the encoding named (UTF-8 when null); with
    /// stopOnError the first bad file ends the import with its error, otherwise it is reported and
    /// skipped; with deleteFiles each imported file is deleted.
    /// </summary>
    public async Task<IEodResult> BeginImportAsync(object arguments, CancellationToken cancellationToken, List<string> fileNames, bool deleteFiles, string encodingName, bool stopOnError)
    {
        var protocol = await GetProtocolAsync(cancellationToken).ConfigureAwait(false);
        var encoding = encodingName == null ? Encoding.UTF8 : Encoding.GetEncoding(encodingName);
        var report = new StringBuilder();
        var imported = 0;
        for (var i = 0; i < fileNames.Count; i++)
        {
            if (m_break.IsCancellationRequested)
            {
                report.Append("<li>Загрузка прервана</li>");
                break;
            }
            var file = fileNames[i];
            Report($"Загрузка файла {Path.GetFileName(file)}", i * 100 / fileNames.Count);
            try
            {
                var content = await File.ReadAllTextAsync(file, encoding, cancellationToken).ConfigureAwait(false);
                if (await ImportAsync(protocol, Path.GetFileNameWithoutExtension(file), content, cancellationToken).ConfigureAwait(false))
                    imported++;
                else
                    report.Append("<li>").Append(WebUtility.HtmlEncode(Path.GetFileName(file))).Append(": документ уже есть</li>");
                if (deleteFiles || ImportIdentifier.DeleteFiles)
                    File.Delete(file);
            }
            catch (Exception ex) when (!stopOnError && ex is SoftException or IOException)
            {
                report.Append("<li>").Append(WebUtility.HtmlEncode(Path.GetFileName(file))).Append(": ").Append(WebUtility.HtmlEncode(ex.Message)).Append("</li>");
            }
        }
        Report("Загрузка завершена", 100);
        return new EodResult
        {
            HtmlResult = new HtmlResult($"<p>Загружено документов: {imported} из {fileNames.Count}</p>" + (report.Length > 0 ? $"<ul>{report}</ul>" : ""))
            {
                Result = fileNames.Count - imported
            }
        };
    }

    /// <summary>
    /// Title, file filter and object of the protocol.
    /// </summary>
    public async Task<(string Title, string FileFilter, string ObjCode)> ReadSettingValuesAsync(Allabex.Core.Data.DataSource dataSource, string protocolCode, CancellationToken cancellationToken = default)
    {
        var protocol = await Adapter.GetProtocolAsync(protocolCode, cancellationToken).ConfigureAwait(false)
                       ?? throw new SoftException($"Нет протокола {protocolCode}");
        return (protocol.Title, protocol.FileFilter, protocol.ObjCode);
    }

    /// <summary>
    /// Fetches the files at the addresses (Values of the import) and imports each as a document,
    /// its link the matching one of Links or the last part of its address (unescaped, as a file's name).
    /// </summary>
    public async Task<HtmlResult> LoadFromServiceAsync(object arguments, CancellationToken cancellationToken)
    {
        var protocol = await GetProtocolAsync(cancellationToken).ConfigureAwait(false);
        var addresses = ImportIdentifier.Values ?? new List<string>();
        var report = new StringBuilder();
        var imported = 0;
        for (var i = 0; i < addresses.Count; i++)
        {
            if (m_break.IsCancellationRequested)
            {
                report.Append("<li>Загрузка прервана</li>");
                break;
            }
            var address = addresses[i];
            Report($"Получение {address}", i * 100 / addresses.Count);
            var link = ImportIdentifier.Links != null && i < ImportIdentifier.Links.Count ? ImportIdentifier.Links[i] : Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(new Uri(address).AbsolutePath));
            try
            {
                var content = await s_httpClient.GetStringAsync(address, cancellationToken).ConfigureAwait(false);
                if (await ImportAsync(protocol, link, content, cancellationToken).ConfigureAwait(false))
                    imported++;
                else
                    report.Append("<li>").Append(WebUtility.HtmlEncode(link)).Append(": документ уже есть</li>");
            }
            catch (Exception ex) when (ex is HttpRequestException or SoftException)
            {
                report.Append("<li>").Append(WebUtility.HtmlEncode(address)).Append(": ").Append(WebUtility.HtmlEncode(ex.Message)).Append("</li>");
            }
        }
        Report("Загрузка завершена", 100);
        return new HtmlResult($"<p>Загружено документов: {imported} из {addresses.Count}</p>" + (report.Length > 0 ? $"<ul>{report}</ul>" : "")) { Result = addresses.Count - imported };
    }

    private async Task<EodProtocol> GetProtocolAsync(CancellationToken cancellationToken)
    {
        var identifier = ImportIdentifier;
        var protocol = string.IsNullOrEmpty(identifier.ProtocolCode)
            ? await Adapter.GetObjectProtocolAsync(identifier.ObjectCode, EodProtocolDirection.Import, cancellationToken).ConfigureAwait(false)
            : await Adapter.GetProtocolAsync(identifier.ProtocolCode, cancellationToken).ConfigureAwait(false);
        return protocol ?? throw new SoftException($"Нет протокола загрузки для объекта {identifier.ObjectCode}");
    }

    /// <summary>
    /// Checks and writes one document; false when it was there and is kept.
    /// </summary>
    private async Task<bool> ImportAsync(EodProtocol protocol, string link, string content, CancellationToken cancellationToken)
    {
        var identifier = ImportIdentifier;
        var asXml = (protocol.FileFilter ?? "").EndsWith(".xml", StringComparison.OrdinalIgnoreCase)
                    || identifier.Parameters != null && identifier.Parameters.TryGetValue("ImportAsXml", out var flag) && flag == "1";
        if (asXml)
        {
            try
            {
                XDocument.Parse(content);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new SoftException($"Документ {link} - не XML: {ex.Message}");
            }
        }
        if (identifier.CheckOnly)
            return true;
        return await Adapter.SaveDocumentAsync(protocol.ObjCode, link, content, identifier.ReplaceExisting, cancellationToken).ConfigureAwait(false);
    }

    private void Report(string message, int percent)
    {
        Progress?.Invoke(this, new ProgressChangedEventArgs(percent, new LongCommandResult(message, percent)));
    }
}
