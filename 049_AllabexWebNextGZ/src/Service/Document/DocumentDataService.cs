/*
 * Loads, checks, saves and finalizes document data by passing a document identifier to a set of
 * adapters. GetDataAsync reduces the CMode filter to its leading word and fills the identifier
 * with key fields, table aliases and close codes from the object's settings before loading the
 * edit outcome. SaveDataAsync can first run the control check, then looks up aliases if the caller
 * gave none. For each "images" alias it uploads files that rows name but that have no path yet,
 * writing the returned path back into the row before the document is saved. SaveDataFinallyAsync
 * finalizes by object code and FilterData.Rid.
 */
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.Core.WebNext.Models.Utils;
using Microsoft.Extensions.Logging;
using System.Data;

namespace Allabex.WebNext.GZ.Service.Document;

public class DocumentDataService
{
    private readonly DocumentEditAdapter m_documentEditAdapter;
    private readonly DocumentSchemaService m_documentSchemaService;
    private readonly DocumentSettingsAdapter m_documentSettingsAdapter;
    private readonly SaveDocumentAdapter m_saveDocumentAdapter;
    /// <summary>
    /// Declared nullable although the constructor always assigns it; SaveDataAsync hands it on with
    /// a null-forgiving operator only when an "images" alias exists.
    /// </summary>
    private readonly IImagesListProvider? m_imagesListProvider;
    private readonly ILogger<DocumentDataService> m_logger;

    public DocumentDataService(DocumentSchemaService documentSchemaService, DocumentEditAdapter documentEditAdapter,
        ILogger<DocumentDataService> logger, IImagesListProvider imagesListProvider,
        SaveDocumentAdapter saveDocumentAdapter, DocumentSettingsAdapter documentSettingsAdapter)
    {
        m_documentEditAdapter = documentEditAdapter;
        m_logger = logger;
        m_imagesListProvider = imagesListProvider;
        m_saveDocumentAdapter = saveDocumentAdapter;
        m_documentSettingsAdapter = documentSettingsAdapter;
        m_documentSchemaService = documentSchemaService;
    }

    /// <summary>
    /// Runs the same control check that SaveDataAsync runs before saving, but saves nothing.
    /// </summary>
    public async Task<HtmlResult> ControlDataAsync(DocumentSaveIdentifier identifier,
        CancellationToken cancellationToken)
    {
        return await m_saveDocumentAdapter.ControlDocumentAsync(identifier, cancellationToken);
    }

    public async Task<DocumentEditOutcome> GetDataAsync(UserSession userSession, DocumentEditIdentifier identifier,
        CancellationToken cancellationToken)
    {
        // A null CMode becomes empty so the Split below cannot fail on null.
        identifier.FilterData.CMode ??= string.Empty;
        // Keeps the untouched value, because CMode is overwritten below and the dispense variant
        // is read from this copy.
        var mode = identifier.FilterData.CMode;
        // Only the text before the first underscore is kept, and "template" is cleared to empty:
        // "dispense_2" becomes "dispense", "template_x" becomes "".
        var _mode = identifier.FilterData.CMode.Split('_')[0];
        identifier.FilterData.CMode = _mode;
        identifier.FilterData.CMode = _mode == "template" ? string.Empty : identifier.FilterData.CMode;
        if (_mode == "dispense")
        {
            // Splits the untouched original value; for "dispense_2" the variant "2" becomes
            // @dispense_variant. A bare "dispense" with no underscore leaves no parts[1] and
            // adds no variant.
            var parts = mode.Split(new[] { "_" }, StringSplitOptions.None);
            identifier.FilterData.ObjectParameters ??= new SerializableStringDictionary();
            if (parts.Length > 1)
            {
                identifier.FilterData.ObjectParameters.Add("@dispense_variant", parts[1]);
            }
        }

        // The key fields, aliases and close codes are set on the identifier before
        // LoadOutcomeAsync receives it; if the settings have no ObjectAliases, all four are set to
        // null.
        var settings = await m_documentSchemaService.GetSettingsAsync(identifier.ObjectCode, null, cancellationToken);
        identifier.KeyFields = settings.ObjectAliases?.GetKeyFields();
        identifier.TableAliases = settings.ObjectAliases?.GetTableAliases();
        identifier.TablesCloseCodes = settings.ObjectAliases?.GetCloseCodes();
        identifier.TablesCloseCodesUnique = settings.ObjectAliases?.GetCloseCodesUnique();

        var documentData = await m_documentEditAdapter.LoadOutcomeAsync(identifier, cancellationToken);
        var schemaOutcome = await m_documentSchemaService.GetEditSchemaAsync(
            new DocumentSchemaIdentifier(identifier.ObjectCode) { Link = identifier.Link }, null, cancellationToken);

        return documentData;
    }

    public async Task<HtmlResult> SaveDataAsync(DocumentSaveIdentifier identifier, bool noControl,
        CancellationToken cancellationToken = default)
    {
        // With no identifier, outcome or data there is nothing to save, so a default HtmlResult
        // comes back without a check, upload or save.
        if (identifier?.DocumentEditOutcome?.Data == null)
        {
            return new HtmlResult();
        }

        if (!noControl)
        {
            var loadOutcomeResult = await m_saveDocumentAdapter.ControlDocumentAsync(identifier, cancellationToken);
            // Only Ok and Warning let saving go on; any other control result is returned to the
            // caller and nothing is uploaded or saved.
            if (loadOutcomeResult.Result != HtmlResultTypes.Ok && loadOutcomeResult.Result != HtmlResultTypes.Warning)
            {
                return loadOutcomeResult;
            }
        }

        // Aliases are fetched only when the caller did not supply them.
        identifier.Aliases ??=
            await m_documentSettingsAdapter.GetObjectAliasesAsync(null, new DocumentSchemaIdentifier(identifier.ObjectCode),
                cancellationToken);
        // Uploading comes before SaveDocumentAsync so the paths written into the rows are part of
        // the data that is saved.
        if (identifier.Aliases != null && identifier.Aliases.Aliases.Exists(a => string.Equals(a.Type, "images")))
        {
            await UploadAliasFilesAsync(identifier, m_imagesListProvider!, cancellationToken);
        }

        HtmlResult result = await m_saveDocumentAdapter.SaveDocumentAsync(identifier, cancellationToken);

        return result;
    }

    /// <summary>
    /// Reads Rid from FilterData, so FilterData must be set on the identifier.
    /// </summary>
    public async Task SaveDataFinallyAsync(DocumentSaveIdentifier identifier, CancellationToken cancellationToken)
    {
        string objectCode = identifier.ObjectCode;
        Guid rid = identifier.FilterData.Rid;

        await m_saveDocumentAdapter.FinalizeSavingAsync(null, objectCode, rid, cancellationToken);
    }

    /// <summary>
    /// Throws SoftException on the first file that fails, which ends the loop and, through
    /// SaveDataAsync, stops the save; rows updated earlier keep their new path.
    /// </summary>
    private async Task UploadAliasFilesAsync(DocumentSaveIdentifier identifier, IImagesListProvider imagesListProvider, CancellationToken cancellationToken)
    {
        if (!identifier.Aliases!.Aliases.Exists(a => string.Equals(a.Type, "images"))) return;

        var aliases = identifier.Aliases.Aliases.FindAll(a => string.Equals(a.Type, "images"));
        foreach (var alias in aliases)
        {
            // Order is 1-based: an alias with Order 1 reads Tables[0].
            var table = identifier.DocumentEditOutcome!.Data.Tables[alias.Order - 1];
            if (table == null) continue;

            var rows = table.Rows;
            foreach (DataRow row in rows)
            {
                if (row == null) continue;
                // The check is made per row, so a table missing any of the three columns has all
                // its rows skipped.
                if (!table.Columns.Contains("path") || !table.Columns.Contains("name") || !table.Columns.Contains("guid")) continue;

                string fileName = row["name"].ToString()!;
                string guid = row["guid"].ToString()!;
                string wasUploaded = row["path"].ToString()!;
                // A non-empty path marks a row as already uploaded. Database nulls give empty
                // strings through DBNull.ToString(), so a row with a null name or guid is skipped
                // too.
                if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(guid) || !string.IsNullOrEmpty(wasUploaded)) continue;

                // Each failure inside this block, including the checks thrown here, is logged and
                // replaced by the SoftException below.
                try
                {
                    fileName = UtilsFile.ReplaceInvalidCharacters(fileName);
                    if (string.IsNullOrEmpty(fileName))
                    {
                        throw new ArgumentException(nameof(fileName));
                    }

                    // The file is expected under the common uploads folder in a subfolder named by
                    // the sanitized guid; a missing subfolder counts as an error.
                    string physicalToUploads = PathProvider.GetCommonPhysicalToUploads();
                    guid = UtilsFile.ReplaceInvalidCharacters(guid);
                    string directory = Path.Combine(physicalToUploads, guid);
                    if (!Directory.Exists(directory))
                    {
                        throw new ArgumentNullException(nameof(directory));
                    }

                    string path = Path.Combine(directory, fileName);
                    // The provider's returned path replaces the empty path, so a later save skips
                    // this row.
                    string primaryPath = await imagesListProvider!.UploadFileAsync(path, cancellationToken);
                    if (string.IsNullOrEmpty(primaryPath)) throw new ArgumentNullException(nameof(primaryPath));

                    row["path"] = primaryPath;
                }
                catch (Exception ex)
                {
                    // The same message is logged with the exception and reused as the
                    // SoftException's message, with a second text for the user.
                    m_logger.LogError(ex, "Ошибка при попытке загрузки файла на сервис первички");
                    throw new SoftException("Ошибка при попытке загрузки файла на сервис первички",
                        "Обратитесь к администратору системы");
                }
            }
        }
    }
}
