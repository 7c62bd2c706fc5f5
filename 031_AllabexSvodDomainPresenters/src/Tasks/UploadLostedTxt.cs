/*
 * Re-creates and uploads the files that dbo.rv_eds_sign_lost reports as missing (Mode 3), then
 * records each new location with Mode 4. For each reported row the task loads the saved form,
 * chooses an export format and exports the form to a temporary file. It renames the file after the
 * recorded PATH, uploads it through the web file loader, deletes it locally and sends the returned
 * path with the row's LINK_SIGN. Rows are handled one by one, and a row whose export produces no
 * file gets no upload and no Mode 4 call.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.Images.FileLoader.WebStorage;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using static Allabex.Svod.DomainModels.EOD.SavedForm.SavedFormExportModel;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.Adapters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Utilities;
using PathHelper = Allabex.Core.Utils.PathHelper;
using Allabex.Utilities.Serialization;
using System.IO;
using Allabex.Svod.DomainModels;
using Allabex.Core.Configuration;

namespace Allabex.Svod.DomainPresenters.Tasks;

/// <summary>
/// Задача загрузки не найденных сервисом ПД файлов (если они есть)
/// </summary>
[TaskScheduler(
    "Svod.UploadLostedTxt",
    "Загрузка утерянных txt-файлов на сервис ПД",
    "Загрузка утерянных txt-файлов на сервис ПД",
    new[] { typeof(ScheduledTrigger) },
    typeof(ServerJobSettings), Visible = false)]
public class UploadLostedTxt : SvodSchedulerTask<ServerJobSettings>
{
    private readonly LoadDataProxy m_loadDataProxy;
    private readonly SvodImagesLoaderInitializer m_imagesLoaderInitializer;

    public UploadLostedTxt(SvodSchedulerTaskDeps<ServerJobSettings> deps,
        LoadDataProxy loadDataProxy,
        SvodImagesLoaderInitializer imagesLoaderInitializer) : base(deps)
    {
        m_loadDataProxy = loadDataProxy;
        m_imagesLoaderInitializer = imagesLoaderInitializer;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        var fileLoader = await m_imagesLoaderInitializer.ResolveFileLoaderAsync(cancellationToken).ConfigureAwait(false);

        // The resolved loader must be a FileLoaderService with WebStorageImagesSettings, otherwise
        // the cast yields null and the next line throws; the platform certificate is set on those
        // settings before any upload.
        var fileLoaderWeb = fileLoader as FileLoaderService;
        (fileLoaderWeb.Settings as WebStorageImagesSettings).Certificate = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Certificate;
        var identifier = new LoadDataIdentifier {
            EntityID = "sign_test_1", 
            StoredProcedure = "dbo.rv_eds_sign_lost",
            StoredProcedureIntParams = new () { {"Mode", 3} } };
        var res = await m_loadDataProxy.GetDataTableAsync(DataSource, identifier, cancellationToken, true).ConfigureAwait(false);
        if (res.HasRows())
        {
            // подготовка таблицы формы
            foreach (DataRow row in res.Rows)
            {
                var linkSavedForm = row.GetValue<int>("LINK_SAVED_FORM");
                var linkSign = row.GetValue<int>("LINK_SIGN");
                var dr = await m_loadDataProxy.GetSavedFormDescriptionAsync(DataSource, linkSavedForm, cancellationToken).ConfigureAwait(false);
                var savedForm = new SavedFormOpenInfo(dr);
                string path = row.GetValue<string>("PATH");
                // The uploaded file is named from the recorded PATH rather than from the export's
                // own file name.
                string txtFileName = GetFileName(path);
                var format = SavedFormExportFormatType.XmlEds; // default
                // A form-specific EDS exchange format wins. Otherwise the first enabled format
                // among XmlEds20, Txt and Xml, in that order, is used, and XmlEds stays when none
                // of them is enabled.
                var res_ = await m_loadDataProxy.GetSavedFormSpecialExchangeFormatForEdsAsync(DataSource, linkSavedForm, cancellationToken).ConfigureAwait(false);
                if (res_ != null)
                {
                    format = (SavedFormExportFormatType)res_.Value;
                }
                else
                {
                    var dr1 = (await m_loadDataProxy.GetFormEodFormatsAsync(DataSource, savedForm.FormLink, cancellationToken).ConfigureAwait(false)).Tables[0];
                    // Both the :d format and the byte cast write the enum's numeric value into the
                    // filter, so TYPE_FORMAT is compared to a number.
                    if (dr1.Select($"[IS_DISABLE] = 0 AND [TYPE_FORMAT] = {SavedFormExportFormatType.XmlEds20:d}").Length > 0)
                        format = SavedFormExportFormatType.XmlEds20;
                    else if (dr1.Select($"[IS_DISABLE] = 0 AND [TYPE_FORMAT] = {SavedFormExportFormatType.Txt:d}").Length > 0)
                        format = SavedFormExportFormatType.Txt;
                    else if (dr1.Select($"[IS_DISABLE] = 0 AND [TYPE_FORMAT] = {(byte)SavedFormExportFormatType.Xml}").Length > 0)
                        format = SavedFormExportFormatType.Xml;
                }

                // получим контекст пользователя
                var user = await SvodUserAccessor.GetCurrentUserAsync(cancellationToken).ConfigureAwait(false);
                // The context holds just this one saved form, is flagged for EDS, and writes to
                // the user's export temp path, or to the system temp directory when that path is
                // null.
                var exportContext = new SavedFormsExportContext
                {
                    ExportFormat = format,
                    SavedForms = new(1)
                    {
                        savedForm
                    },
                    Path = user.ExportTempPath ?? System.IO.Path.GetTempPath(),
                    RelativePath = user.ExportOutputRelativePath,
                    ForEDS = true
                };

                // Each row gets an identifier with a new Guid, and the export model is built
                // before ExportReportAsync is called.
                var savedFormDictionaryIdentifier = new Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList.SavedFormsDictionaryIdentifier { Guid = Guid.NewGuid(), SavedForms = exportContext.SavedForms };
                var savedFormExportModel = await SvodStaticModelProvider.ResolveModelAsync<SavedFormExportModel>(DataSource, savedFormDictionaryIdentifier, cancellationToken).ConfigureAwait(false);
                await savedFormExportModel.BuildAsync(null, cancellationToken).ConfigureAwait(false);

                var report = await savedFormExportModel.ExportReportAsync(exportContext, cancellationToken).ConfigureAwait(false);
                // With no report or no exported file the row is skipped, so nothing is uploaded
                // and the Mode 4 call is not made.
                if (report != null && !string.IsNullOrEmpty(report.ExportedFile))
                {
                    var info = new FileInfo(report.ExportedFile);
                    var newExportedFile = Path.Combine(info.Directory.FullName, txtFileName);
                    // The export is copied under txtFileName into the same directory, overwriting
                    // any file of that name, before the original is removed.
                    File.Copy(report.ExportedFile, newExportedFile, true);
                    PathHelper.TryAsyncDeleteFile(report.ExportedFile);

                    var pat = path.Split('\\');
                    // UserName is set to the recorded PATH without its first and last segments:
                    // for a\b\c\f.txt the parts are a, b, c and f.txt, and the join takes two
                    // parts from index 1, giving b\c. The value stays on the loader's credentials
                    // and is reset for each row. A PATH with no backslash makes the count -1, and
                    // string.Join throws.
                    fileLoaderWeb.Credentials.UserName = string.Join("\\", pat, 1, pat.Length - 2);
                    var newPath = await fileLoaderWeb.UploadAsync(newExportedFile, cancellationToken).ConfigureAwait(false);
                    // The local copy is deleted only after UploadAsync has returned the new path.
                    PathHelper.DeleteFile(newExportedFile);
                    var identifier1 = new LoadDataIdentifier
                    {
                        EntityID = "sign_test_2",
                        StoredProcedure = "dbo.rv_eds_sign_lost",
                        StoredProcedureIntParams = new() { { "Mode", 4 }, { "step", linkSign } },
                        StoredProcedureStringParams = new() { { "newPath", newPath } }
                    };
                    // The new path is recorded with Mode 4 against the row's LINK_SIGN, and the
                    // returned table is not used.
                    await m_loadDataProxy.GetDataTableAsync(DataSource, identifier1, cancellationToken, true).ConfigureAwait(false);
                }
            }
        }
    }

    // Returns everything after the second underscore of the path, or the last section when there
    // are fewer than two underscores. For dir\r_12_a_b.txt the sections are dir\r, 12, a and
    // b.txt, so the result is a_b.txt. For p_f.txt the result is f.txt, and a path with no
    // underscore is returned whole. Underscores in directory names are counted too.
    internal static string GetFileName(string filePath)
    {
        var res = filePath.Split('_');
        string txtFileName;
        if (res.Length == 3)
        {
            txtFileName = res[2];
        }
        else if (res.Length > 3)
        {
            txtFileName = string.Join("_", res, 2, res.Length - 2);
        }
        else
        {
            txtFileName = res[res.Length - 1];
        }

        return txtFileName;
    }
}
