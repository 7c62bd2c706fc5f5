/*
 * Presents report info records through the dictionary presenter and adds one background operation,
 * EXPORT_EDS, which writes files and their signatures to a path. BackgroundOperationAsync sends
 * that code to ExportFilesWithEdsAsync and passes every other code to the base presenter. The
 * export resolves a file-info model for the current model's outcome identifier and runs in the
 * view context with a progress caption. It then opens the path and shows an HTML protocol when the
 * result is not SUCCESS.
 */
using System;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.EDS;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD;

public class EBReportInfoPresenter : BaseDictionaryPresenter<IEbReportInfoView, EBReportInfoModel>
{
    private readonly IFileOpener m_fileOpener;

    public EBReportInfoPresenter(
        BaseDictionaryPresenterDeps<IEbReportInfoView, EBReportInfoModel> deps,
        IFileOpener fileOpener)
        : base(deps)
    {
        m_fileOpener = fileOpener;
    }

    public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
    {
        if (args.OperationCode == "EXPORT_EDS")
        {
            // A missing PATH entry becomes an empty string, which is passed on unchanged.
            await ExportFilesWithEdsAsync(args.GetAdditional("PATH", string.Empty), token);
        }
        else
        {
            await base.BackgroundOperationAsync(args, token);
        }
    }

    public async Task ExportFilesWithEdsAsync(string path, CancellationToken cancellationToken)
    {
        try
        {
            var refiModel = await SvodStaticModelProvider.ResolveModelAsync<ReportEdsFileInfoModel>(DataSource, Model.OutcomeIdentifier, cancellationToken);

            var exportResult = await TaskBuilder.FromAsync(async ct =>
            {
                return await refiModel.ExportEdsAsync(Model.Data, path, ct);
            }).RunInViewContext(ViewContext, "Экспорт файлов и подписей...");

            // The path is opened whatever the export result, before the result is checked.
            m_fileOpener.FileOpen(path);

            if (exportResult.ExportResult != EdsExportResult.SUCCESS)
            {
                var userInfo = await SvodUserAccessor.GetCurrentUserAsync(cancellationToken);

                // The protocol is built from a one-element array holding this export's result and
                // styled with the current user's custom CSS.
                View.ShowHtmlProtocol(SavedFormEdsExportResult.CreateExportProtocol([exportResult], userInfo.HtmlCustomCss).ToString());
            }
        }
        catch (Exception ex)
        {
            // Failures from resolving, exporting, opening or building the protocol all end here,
            // including cancellation. They are saved and shown, not rethrown.
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при экспорте", ex);
        }
    }
}
