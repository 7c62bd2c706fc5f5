/*
 * Removes signatures from saved forms and chooses forms for printing, print preview and sending to
 * the archive. Unsigning runs as a background command that first asks the model whether unsigning
 * is allowed. Completion code back in the presenter then shows the protocol and reloads, or
 * reports that unsigning is forbidden. Each selection method fills a list of saved forms from the
 * model, filters it by flags, and raises OnValuesSelecting with an action key. When nothing is
 * left after filtering, a message is shown instead.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.Containers;
using Allabex.Core.DomainObjects.Events;
using Allabex.Core.Multithreading;
using Allabex.Core.ReportGenerator.Enums;
using Allabex.Core.ReportGenerator.Structures;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.ViewStates;
using Allabex.FileArchive.DomainObjects;
using Allabex.FileArchive.DomainObjects.Identifiers;
using Allabex.Meta.Views.Utils.ViewControllers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Report.ReportList;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.BPMSContext.DocumentListInfo;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.ESMT;
using Allabex.Svod.DomainPresenters.Presenters.FormGeneration;
using Allabex.Svod.DomainObjects.HelperClasses.FormGeneration;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ESMT;
using Allabex.Svod.DomainPresenters.Structures;
using Allabex.Svod.SystemSpecified;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Forms.ReportHandler;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.ModelConstants;
using Allabex.Svod.Utils.Properties;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.FileAccess;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Utils.SvodReportProvider.Interface;
using Allabex.Svod.Utils.Structures.Sign;
using Allabex.Svod.Utils.Structures.TreeInfo.ESMT;
using Allabex.Svod.Utils.Utility.Sign;
using Allabex.WCF.UploadService.Client;
using Allabex.Core.DomainObjects.Containers;
using Allabex.Svod.DomainObjects.HelperClasses;
using Allabex.Svod.DomainObjects.Statisitcs;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Utils.Converters;
using Allabex.Core.Views.Implementations.Msg;
using Allabex.FileArchive.DomainObjects.Utils;
using Allabex.Svod.Chips;
using Allabex.Svod.DomainControllers.ReadExtraDocuments;
using Allabex.Svod.Utils.ModelConstants.StatusSendReception;
using VelteBex.SvodLib.Database;
using Allabex.Svod.Utils.Structures.TreeInfo;
using Allabex.Svod.Utils.Utility;
using Allabex.Svod.Utils.Reports.DataTableHelper;
using Allabex.Svod.DomainModels.Helpers;
using Allabex.Core.Storage.Base;
using VelteBex.Svod.SystemSpecified.DomainObjects;
using VelteBex.Svod.SystemSpecified.DomainObjects.Idenfifiers;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public partial class ReportTaskListPresenterTemplate<TView, TModel> : Svod.DomainPresenters.Presenters.Dictionary.Abstract.BaseDictionaryPresenterTemplate<TView, TModel>
    where TView : IReportTaskListView
    where TModel : IReportTaskListModel
    {
        /// <summary>
        /// canDelete and res are shared by the two delegates. The background delegate writes them
        /// and the completion delegate reads them afterwards. res begins as a result with an empty
        /// SummaryError, so it already has a value before any unsigning.
        /// </summary>
        private void UnsignSavedFormsWithRefresh(List<SavedFormOpenInfo> formsToUnsign)
        {
            bool canDelete = false;
            var res = new SvodSaveResult(new SummaryError());

            BeginBackgroundCommand("Подождите...", delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                {
                    result = null;
                    ModelUtils.ShowBgState(bgHandler, 0, "Чтение настроек...");
                    // Permission is checked inside the background work. When it is refused,
                    // UnsignSavedForms is never called.
                    canDelete = SimpleModel.IsUnsignPossible(bgHandler);
                    if (canDelete)
                    {
                        ModelUtils.ShowBgState(
                            bgHandler,
                            0,
                            "Снятие подписи...");

                        // The result replaces the initial res, and its protocol is shown on
                        // completion.
                        res = SimpleModel.UnsignSavedForms(bgHandler, formsToUnsign);
                    }
                    return true;
                },
                delegate(object s2, CompleteState e2)
                {
                    // The list is reloaded only when unsigning was attempted. The protocol is
                    // shown first, and only if it is not null, DBNull or empty.
                    if (canDelete)
                    {
                        if (!res.Protocol.IsNullOrDBNullOrEmpty())
                        {
                            View.ShowHtmlProtocol(res.Protocol);
                        }
                        BeginReload();
                    }
                    else
                        View.ShowHtmlProtocol("Снятие подписи запрещено");
                },
                null);
        }

        // Выбор отчетов для печати
        private void SelectedfromsToPrint()
        {
            var savedForms = new List<SavedFormOpenInfo>();
            // The model fills the passed list in place. Filtering below works on that copy.
            SimpleModel.FillSavedForms(savedForms);
            // Фильтруем, чтобы были только сохранённые, прочитанные и доступные для печати
            var printForms = savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsRead && sf.IsPrint).ToList();
            // An empty filtered list shows the no-rights message instead of opening selection.
            // Example: a form with SavedFormLink 0 is dropped even when it is readable and
            // printable.
            if (printForms != null && printForms.Any())
                OnValuesSelecting(new SelectingViewEventArgs("PRINT_REPORTS", printForms));
            else
                ChooseBox.Show("Нет прав на печать форм", "Внимание");
        }

        // Выбор отчетов для предпросмотра
        private void SelectForPreviewPrint()
        {
            var savedForms = new List<SavedFormOpenInfo>();
            SimpleModel.FillSavedForms(savedForms);
            // The filter matches the print selection; only the action key "PREVIEW_REPORTS" and
            // the message are different.
            var printForms = savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsRead && sf.IsPrint).ToList();
            if (printForms != null && printForms.Any())
                OnValuesSelecting(new SelectingViewEventArgs("PREVIEW_REPORTS", printForms));
            else
                ChooseBox.Show("Нет прав на предварительный просмотр", "Внимание");
        }

        //Выбор отчетов для отправки в АРХИВ
        private void SelectForSendToEarc()
        {
            var savedForms = new List<SavedFormOpenInfo>();
            SimpleModel.FillSavedForms(savedForms);
            // Unlike the print and preview filters, this one does not require SavedFormLink > 0. A
            // readable, printable form with link 0 stays in the archive selection.
            var printForms = savedForms.Where(sf => sf.IsRead && sf.IsPrint).ToList();
            if (printForms != null && printForms.Any())
                OnValuesSelecting(new SelectingViewEventArgs("SEND_TO_EARC", printForms));
            else
                ChooseBox.Show("Нет прав на отправку отчетов в архив", "Внимание");
        }
    }
}
