/*
 * Copies saved-form files into the image storage in a background command when the dictionary runs
 * the "TRANSFER" operation, and passes every other operation to the base presenter. Each pass of
 * the loop reads one unprocessed row (state 0) from a local table and loads that row's file to a
 * local path. It uploads the file through FileLoader under a prefix built from the row's
 * organization code and period, then records the stored path, size and MD5 through a stored
 * procedure. It then marks the row 1 on success or 2 otherwise. Because every fetched row leaves
 * state 0, the next query reaches a new row, and the loop stops when none is left or cancellation
 * is requested.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Objects;
using Allabex.Meta.DomainModels;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Images;
using Allabex.Images.FileLoader.Settings;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.WCF.Common;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public class SvodDBFilesTransferPresenter : BaseDictionaryPresenterTemplate<ISvodDBFilesTransferView, SvodDBFilesTransferModel>
    {
        #region Overrides of BaseDictionaryPresenterTemplate<ISvodDBFilesTransferView,SvodDBFilesTransferModel>

        /// <summary>
        /// Выполнение операции с объектами справочника в фоновом режиме
        /// </summary>
        /// <param name="args">параметры операции</param>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            string operationCode = args.OperationCode;
            // The operation code is compared case-sensitively, so only the exact string "TRANSFER"
            // starts the transfer.
            if (operationCode == "TRANSFER")
            {
                Transfer(args.ObjectLinks);
            }
            else
            {
                base.BackgroundOperation(args);
            }
        }

        #endregion

        /// <summary>
        /// links holds the selected row ids; null or empty means every row still in state 0. On
        /// completion the grid reloads fully, and a failure that escapes the command is reported
        /// with the same error caption.
        /// </summary>
        private void Transfer(List<int> links)
        {
            BeginBackgroundCommand("Перенос файлов", 
                BghInViewContextBuilder.FromBackgroundCommand((BackgroundCommand)((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // Progress counter: it starts at 1 and grows only after a fetched row has been
                    // handled, so it numbers the rows processed in this run.
                    int iter = 1;
                    //Получаем настройки хранилища
                    ImagesSettings imagesSettings = ImagesLoaderInitializer.Initialize(bghandler, DataSource);
                    FileLoader loader = FileLoader.Get(DataSource);
                    loader.Initialize(imagesSettings);
                    
                    DataSet dataSet;
                    // The loop re-queries rather than iterating a result set, relying on each
                    // processed row's state being changed before the next pass.
                    do
                    {
                        // "limit 1" takes a single pending row per pass; the id filter below
                        // narrows it to the selected rows when there are any.
                        string query = "select __id, link_saved_form, link_file, organization_code, period_description from table1 where state = 0 ";
                        if (links != null && links.Count > 0)
                        {
                            // The ids are joined with commas, e.g. links [5, 7] adds " and __id in
                            // (5,7) ".
                            query += string.Format(" and __id in ({0}) ", Allabex.Utilities.StringHelper.ToString<int>(links, ","));
                        }
                        query += " limit 1;";
                        dataSet = LocalDbUtils.ExecuteLocalDbQuery(null, /*outcome*/SimpleModel.LocalDbOutcome.PagingFileName, /*query*/ query);
                        if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
                        {
                            // The total is the selection size when links were given, else
                            // AllRowsCount of the local outcome, e.g. 3 selected rows show "1 из
                            // 3" on the first pass.
                            ModelUtils.ShowBgState(bghandler, 0, $"Перенос: {iter} из {(links != null && links.Count > 0 ? links.Count : SimpleModel.LocalDbOutcome.AllRowsCount)}");
                            // The upper-case names still find the lower-case columns from the
                            // query, because DataTable column lookup falls back to
                            // case-insensitive matching.
                            var link = Convert.ToInt32(dataSet.Tables[0].Rows[0]["LINK_SAVED_FORM"]);
                            var file_link = Convert.ToInt32(dataSet.Tables[0].Rows[0]["LINK_FILE"]);
                            // PathToSave is read from these arguments after LoadAndSaveFile, so
                            // the same instance must be passed to it.
                            var args = new SvodLoadFileArguments
                            {
                                SavedFormLink = link,
                                UserLink = SvodApplication.CurrentUser.GetUserLink(DataSource),
                                FileLink = file_link,
                                StorageType = SvodFilesStorageType.Meta,
                                ParentType = SvodFileParentType.SavedForm,
                            };
                            // A failed load is shown and swallowed so one bad file does not end
                            // the run; the row then goes to state 2 unless a non-empty file exists
                            // at PathToSave.
                            try
                            {
                                ModelUtils.LoadAndSaveFile(bghandler, DataSource, args);
                            }
                            catch (Exception x)
                            {
                                DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при переносе файлов", x);
                            }

                            // Only a set, existing, non-empty local file is uploaded; an empty or
                            // missing file marks the row 2 without an upload.
                            if (!string.IsNullOrEmpty(args.PathToSave) && File.Exists(args.PathToSave) && new FileInfo(args.PathToSave).Length > 0)
                            {
                                // For organization_code "01" and period_description "P1" the
                                // prefix becomes svodfiles(old)\01\P1.
                                imagesSettings.UserPrefix = $@"svodfiles(old)\{dataSet.Tables[0].Rows[0]["organization_code"]}\{dataSet.Tables[0].Rows[0]["period_description"]}";
                                // Initialize is called again so the upload uses the new prefix
                                // rather than the one from the previous row.
                                loader.Initialize(imagesSettings);
                                var path = loader.Upload(args.PathToSave);
                                if (!string.IsNullOrEmpty(path))
                                {
                                    var fileInfo = new FileInfo(args.PathToSave);
                                    // Single quotes are doubled because the path is placed inside
                                    // SQL string literals, e.g. a'b becomes a''b.
                                    var sqlPath = path.Replace("'", "''");
                                    // The same call is given in two syntaxes, exec with @
                                    // parameters and select with := named arguments; size and hash
                                    // come from the local copy.
                                    LoadDataModel2.ExecuteQuery(bghandler, $"exec dbo.rn_saved_form_file_save @iLinkSavedForm={link}, @iLinkFile={file_link}, @cPath='{sqlPath}', @iFileSize={fileInfo.Length}, @cMd5='{fileInfo.CalcMD5Hash()}'",
                                        $"select dbo.rn_saved_form_file_save v_iLinkSavedForm:={link}, v_iLinkFile:={file_link}, v_cPath:='{sqlPath}', v_iFileSize:={fileInfo.Length}, v_cMd5:='{fileInfo.CalcMD5Hash()}'",
                                        new LoadDataContext2(DataSource, false));
                                    // State 1 marks the row as transferred, so the next query
                                    // skips it.
                                    LocalDbUtils.ExecuteLocalDbQuery(null,/*outcome*/SimpleModel.LocalDbOutcome.PagingFileName, /*query*/ $"update table1 set state=1 where __id={dataSet.Tables[0].Rows[0]["__id"]};");
                                }
                                else
                                {
                                    // The upload returned no path, so the row is marked 2 and is
                                    // not picked again.
                                    LocalDbUtils.ExecuteLocalDbQuery(null,/*outcome*/SimpleModel.LocalDbOutcome.PagingFileName, /*query*/ $"update table1 set state=2 where __id={dataSet.Tables[0].Rows[0]["__id"]};");
                                }
                                // The local copy is deleted after the upload attempt whether or
                                // not a path came back.
                                args.PathToSave.TryAsyncDeleteFile();
                            }
                            else
                            {
                                LocalDbUtils.ExecuteLocalDbQuery(null,/*outcome*/SimpleModel.LocalDbOutcome.PagingFileName, /*query*/ $"update table1 set state=2 where __id={dataSet.Tables[0].Rows[0]["__id"]};");
                            }
                            iter++;
                        }
                    } while (!bghandler.CancellationPending && dataSet != null && dataSet.Tables[0].Rows.Count > 0);
                    return true;
                }))
                .OnProgress(OnProgress)
                .OnCompleted((s2, e2) => View.RefreshGrid(new RefreshGridState(RefreshGridState.RefreshMode.Reload)))
                .OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при переносе файлов", e3)));
        }
    }
}
