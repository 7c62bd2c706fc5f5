/*
 * Lets the user pair old .xlt templates with their .bas scripts and convert them, running both
 * steps as background commands that report progress and show errors through
 * Tasks.SaveAndShowSvodError. Analyze builds a DataTable of candidate files with columns XLT, BAS,
 * STATUS, NEWFILE and MESSAGE and hands it to the view. Convert then walks the rows the view
 * returns in ConvertRows and rewrites STATUS and MESSAGE in place. The view does the actual
 * conversion through ConvertTemplate, while this class decides each row's status and can save the
 * result to the database. Handlers are attached in SubscribeToViewEvents and detached in reverse
 * order in UnsubscribeFromViewEvents.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.DataConvert
{
    using System;
    using System.Data;
    using System.IO;

    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainModels.DataConvert;
    using Allabex.Svod.DomainModels.ReportStruct;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Utils.Structures;
    using Allabex.Svod.Utils.Utils;
    using Allabex.Svod.Views.UI.DataConvert;

    /// <summary>
    /// Презентер преобразования шаблонов из старого формата в новый
    /// </summary>
    public class TemplateConverterPresenter :
        BaseSvodSimplePresenter<ITemplateConverterView, TemplateConverterModel>
    {
        /// <summary>
        /// Подписаться на события отображения
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // The base subscriptions are made first here and removed last in
            // UnsubscribeFromViewEvents, so the two methods mirror each other.
            base.SubscribeToViewEvents();
            this.View.Analyze += this.View_Analyze;
            this.View.ConvertTemplates += this.View_Convert;
        }

        /// <summary>
        /// Отписаться от событий отображения
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            this.View.Analyze -= this.View_Analyze;
            this.View.ConvertTemplates -= this.View_Convert;
            base.UnsubscribeFromViewEvents();
        }

        private void View_Analyze(ITemplateConverterView sender, EventArgs args)
        {
            // The table is created on the calling thread and captured by both the background
            // lambda and the completion handler, so the view receives the same instance the worker
            // filled.
            var dt = new DataTable();
            dt.AddColumn("XLT", typeof(string));
            dt.AddColumn("BAS", typeof(string));
            dt.AddColumn("STATUS", typeof(int));
            dt.AddColumn("NEWFILE", typeof(string));
            dt.AddColumn("MESSAGE", typeof(string));
            this.BeginBackgroundCommand(
                "Анализ файлов...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] patameters) =>
                    {
                        result = null;

                        // A missing template folder is not treated as an error: the table stays
                        // empty and the view still gets it in AfterAnalyze.
                        if (Directory.Exists(this.View.XltFolderPath))
                        {
                            var di = new DirectoryInfo(this.View.XltFolderPath);
                            var xltFiles = di.GetFiles("*.xlt");
                            for (var i = 0; i < xltFiles.Length; i++)
                            {
                                // Progress is computed before the file is handled, so with 4 files
                                // it reports 0, 25, 50 and 75 percent and never 100. The loop body
                                // only runs when Length is above zero, so this division is never
                                // by zero.
                                ModelUtils.ShowBgState(bgHandler, 0, string.Format("Обработано {0}%...", i * 100 / xltFiles.Length));

                                var xltFile = xltFiles[i];
                                var xltFileName = Path.GetFileNameWithoutExtension(xltFile.FullName);
                                var basPath = Path.Combine(this.View.BasFolderPath, xltFileName + ".bas");
                                var isExistBas = File.Exists(basPath);

                                // The converted file keeps the template's own name and extension,
                                // and only the folder changes to SaveFolderPath.
                                var newPath = Path.Combine(this.View.SaveFolderPath, xltFile.Name);

                                var dr = dt.NewRow();
                                dr["XLT"] = xltFile.FullName;
                                dr["BAS"] = basPath;
                                dr["NEWFILE"] = newPath;
                                // The row is added before STATUS is set, and every branch below
                                // assigns it, so no row is left without a status.
                                dt.Rows.Add(dr);

                                // When a matching script exists, an existing output file marks the
                                // template as already converted; otherwise it is ready to convert.
                                if (isExistBas)
                                {
                                    if (File.Exists(newPath))
                                    {
                                        dr["STATUS"] =
                                            (int)TemplateConverterModel.ConvertStatus.CONVERTED;
                                    }
                                    else
                                    {
                                        dr["STATUS"] =
                                            (int)TemplateConverterModel.ConvertStatus.OK;
                                    }
                                }
                                else
                                {
                                    //не найден файл скрипта, проверяем есть ли сведения об интерпретаторе старых шаблонов в БД
                                    var rows = this.SimpleModel.SvodKSTemplateList.Select(
                                        string.Format("[PRINT_XLT] = '{0}'", xltFile.Name.Replace("'", "''")));

                                    // The lookup above doubles single quotes because
                                    // DataTable.Select filters delimit string literals with them.
                                    // When the template is listed, only the first matching row's
                                    // PRINT_BAS value, trimmed, is tried as the script name in the
                                    // BAS folder.
                                    if (rows.Length > 0)
                                    {
                                        var dr1 = rows[0];
                                        basPath = Path.Combine(this.View.BasFolderPath, dr1["PRINT_BAS"].ToString().Trim());
                                        isExistBas = File.Exists(basPath);

                                        dr["BAS"] = basPath;
                                        dr["STATUS"] = isExistBas
                                            ? (int)TemplateConverterModel.ConvertStatus.OK
                                            : (int)TemplateConverterModel.ConvertStatus.SCRIPT_IS_NOT_FOUND;
                                    }
                                    else
                                    {
                                        dr["STATUS"] =
                                            (int)TemplateConverterModel.ConvertStatus.SCRIPT_IS_NOT_FOUND;
                                    }
                                }
                            }

                            // AcceptChanges marks every added row as unchanged, so later edits by
                            // the view are the only pending changes on the table.
                            dt.AcceptChanges();
                        }

                        return true;
                    }).OnCompleted((s2, e2) =>
                    {
                        this.View.AfterAnalyze(dt);
                    }).OnFailed((s3, e3) =>
                    {
                        Tasks.SaveAndShowSvodError(e3.Message, e3);
                    }).OnProgress(this.OnProgress),
                null);
        }

        private void View_Convert(ITemplateConverterView sender, EventArgs args)
        {
            this.BeginBackgroundCommand(
                "Конвертация файлов...",
                BghInViewContextBuilder.FromBackgroundCommand(this.ConvertBackgroundCommand).OnCompleted((s2, e2) =>
                    {
                        ChooseBox.Show("Конвертация завершена", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                    }).OnFailed((s3, e3) =>
                    {
                        Tasks.SaveAndShowSvodError(e3.Message, e3);
                    }).OnProgress(this.OnProgress),
                null);
        }

        private bool ConvertBackgroundCommand(IBackgroundHandler bgHandler, out object result, object[] patameters)
        {
            result = null;

            // Rows come from the view and are edited in place. An empty collection skips the loop,
            // and the command still returns true.
            var rows = this.View.ConvertRows;
            for (var i = 0; i < rows.Count; ++i)
            {
                ModelUtils.ShowBgState(bgHandler, 0, string.Format("Обработано {0}%...", i * 100 / this.View.ConvertRows.Count));

                var row = rows[i];
                // Only NEWFILE is read here; its file name becomes the template name when the
                // result is saved to the database.
                var xltFile = new FileInfo(row["NEWFILE"].ToString());
                try
                {
                    // A null result from the view means conversion failed without an exception; it
                    // is recorded as ERROR and MESSAGE is left as it was.
                    var lst = this.View.ConvertTemplate(row);
                    if (lst == null)
                    {
                        row["STATUS"] = (int)TemplateConverterModel.ConvertStatus.ERROR;
                    }
                    else
                    {
                        row["STATUS"] = (int)TemplateConverterModel.ConvertStatus.CONVERTED;
                        row["MESSAGE"] = DBNull.Value;

                        // Saving happens only after a successful conversion. A save error
                        // downgrades the row from CONVERTED to ERROR and puts the save message in
                        // MESSAGE.
                        if (this.View.SaveToDB)
                        {
                            var saveResult = ReportStructModel.SaveTemplate(bgHandler, xltFile.Name, lst, this.SimpleModel.ConnectionSettings);
                            if (saveResult.ErrorID != SvodSaveResult.InternalErrors.NoErrors)
                            {
                                row["STATUS"] = (int)TemplateConverterModel.ConvertStatus.ERROR;
                                row["MESSAGE"] = saveResult.PrintErrorMessage;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are caught per row, so a failing template marks only its own row
                    // and the loop moves on to the next one.
                    row["STATUS"] = (int)TemplateConverterModel.ConvertStatus.ERROR;
                    row["MESSAGE"] = ex.Message;
                }

                // EndEdit ends any edit that the assignments above opened on the row.
                row.EndEdit();
            }

            return true;
        }
    }
}
