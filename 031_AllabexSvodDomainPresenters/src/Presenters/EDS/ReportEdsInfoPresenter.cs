/*
 * Extends a dictionary presenter over report EDS info with an "EXPORT_EDS" group operation and
 * passes every other operation code to the base class. The export runs as a background command
 * that exports each selected saved form to one path in turn, collecting a result per form and
 * reporting percentage progress. On success the path is opened in the view, and an HTML protocol
 * is shown if any form failed to export. On failure the error is saved and shown.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.EDS;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.EDS;
using Allabex.Svod.Views.UI.EDS.Templateview;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.EDS
{
	using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
	public class ReportEdsInfoPresenter : BaseDictionaryPresenterTemplate<IReportEdsInfoView, DomainModels.EDS.ReportEdsInfoModel>
    {
		#region Методы

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "EXPORT_EDS":
                    // The target path comes from the "PATH" additional argument and defaults to an
                    // empty string when it is absent.
                    ExportEds(args.ObjectLinks, args.GetAdditional<string>("PATH", string.Empty));
                    break;
                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        private void ExportEds(List<int> savedFormLinks, string path)
        {
            // The list is created outside both lambdas so that the background loop fills it and
            // the completion callback reads it afterwards.
            var exportResults = new List<SavedFormEdsExportResult>();
            this.BeginBackgroundCommand("Экспорт подписи...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                        {
                            for (int i = 0; i < savedFormLinks.Count; ++i)
                            {
                                exportResults.Add(SimpleModel.ExportEds(bghandler, savedFormLinks[i], path));
                                // Progress uses integer division. With 3 forms it reports 33%, 66%
                                // and then 100%. The loop body runs only when Count is above zero,
                                // so the division cannot be by zero.
                                ModelUtils.ShowBgState(bghandler, 0, string.Format("Экспорт {0}%", (i + 1) * 100 / savedFormLinks.Count));
                            }
                            // The command yields no result object. The outcome travels through
                            // exportResults instead.
                            result = null;
                            return true;
                        }
                            )
                        .OnCompleted((s2, e2) =>
                             {
                                 // The view is touched only on success. Failures go to OnFailed
                                 // instead.
                                 if (e2 == CompleteState.Success)
                                 {
                                     IReportEdsInfoView docView = this.View;
                                     IBaseSvodView showerView = docView;
                                     // The view may be gone by the time the command completes, in
                                     // which case nothing is opened or shown.
                                     if (docView != null)
                                     {
                                         // The path is opened even when some forms failed, and the
                                         // protocol is shown after it.
                                         showerView.FileOpen(path);
                                         // The protocol is built from all results, including
                                         // successful ones, but only when at least one result is
                                         // not SUCCESS.
                                         if (exportResults.Any(res => res.ExportResult != EdsExportResult.SUCCESS))
                                             showerView.ShowHtmlProtocol(SavedFormEdsExportResult.CreateExportProtocol(exportResults).ToString());
                                     }
                                 }
                             })
                             .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при экспорте", e3))
            );

        }


		#endregion
    }
}
