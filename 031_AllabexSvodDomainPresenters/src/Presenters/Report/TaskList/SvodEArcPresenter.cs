/*
 * Exports saved forms from the electronic archive into zip files. The EXPORT_SAVED_FORM_SIGN
 * operation passes the selected forms and a target folder to ExportSavedForms. That method fills
 * the form list through the model, then a background command builds a ReportEdsInfoModel for each
 * form, exports one zip per form and collects the results. On success it opens the folder and
 * shows an HTML protocol built from those results.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.Multithreading;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainModels.EDS;
    using Allabex.Svod.DomainModels.Report.TaskList;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
    using Allabex.Svod.Utils.Structures.Report.SavedForm;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Report.TaskList;
    using Allabex.Core.Identifiers;

    public class SvodEArcPresenter
        : ReportTaskListPresenterTemplate<ISvodEArcView, SvodEArcModel>
    {
        /// <summary>
        /// Additional["PATH"] is turned into text with ToString, so it must be present and non-null
        /// for this code. Other operation codes fall through to the base handler.
        /// </summary>
        public override void ExecuteOperation(IReportTaskListView sender, SavedFormsOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "EXPORT_SAVED_FORM_SIGN":
                    ExportSavedForms(args.SavedForms, args.Additional["PATH"].ToString());
                    break;
                default:
                    base.ExecuteOperation(sender, args);

                    break;
            }
        }

        private void ExportSavedForms(List<SavedFormOpenInfo> savedForms, string path)
        {
            List<SavedFormEdsExportResult> exportResults = new List<SavedFormEdsExportResult>();

            // FillSavedForms runs before the background command starts, on the same list the loop
            // later reads.
            SimpleModel.FillSavedForms(savedForms);

            BeginBackgroundCommand("Экспорт данных из электронного архива...", BghInViewContextBuilder.FromBackgroundCommand(
                (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        result = null;

                        for (int i = 0; i < savedForms.Count; i++)
                        {
                            // Each form gets its own filter holding a one-element list, so every
                            // ReportEdsInfoModel is resolved, built and exported for exactly one
                            // form.
                            var filter = new SavedFormsDictionaryIdentifier
                                                       {
                                                           SavedForms = new List<SavedFormOpenInfo> { savedForms[i] }
                                                       };
                            ReportEdsInfoModel reportEdsInfoModel = this.SimpleModel.ResolveSimpleModel<ReportEdsInfoModel>(filter);

                            reportEdsInfoModel.Build(bghandler);

                            // Names are one-based and use the form code, so the second form with
                            // code F2 becomes 2_F2.zip under path.
                            string fileName = Path.Combine(path, string.Format("{0}_{1}.zip", i + 1, savedForms[i].FormCode));

                            exportResults.Add(reportEdsInfoModel.ExportEds(bghandler, savedForms[i].SavedFormLink, fileName));
                            // Integer percentage after each form: three forms give 33, 66 and 100.
                            ModelUtils.ShowBgState(bghandler, 0, string.Format("Экспорт {0}%", ((i + 1) * 100 / savedForms.Count)));
                        }

                        return true;
                    })
                    .OnCompleted((s, e) =>
                                     {
                                         // exportResults is filled inside the background lambda
                                         // and read here. The folder is opened and the protocol
                                         // shown only when the command completes with Success.
                                         if (e == CompleteState.Success)
                                         {
                                             Process.Start(path);
                                             View.ShowHtmlProtocol(SavedFormEdsExportResult.CreateExportProtocol(exportResults).ToString());
                                         }
                                     })
                    .OnProgress(this.OnProgress)
                    .OnFailed((s, e) => Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при экспорте данных из электронного архива", e)));
        }
    }
}
