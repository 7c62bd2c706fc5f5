/*
 * Event handlers for the update manager presenter that move application files between local
 * folders, the nomenclature catalogue in the database and the server reached through sftp. Each
 * handler is async void and runs its work through TaskBuilder.FromAsync(...).RunInViewContext with
 * a progress caption. Any exception that escapes the task is reported through
 * ExceptionUtils.SaveAndShowError. Where a handler needs an outcome, the task body assigns a local
 * captured from the handler, and that local, not the value RunInViewContext returns, is read after
 * the await to choose the dialog or view callback. Uploads first register a local folder as a
 * frame through SvodNomenclatureObject.LoadNomenclature, then read the frame's file list back
 * through EavLoader and send each file by its FilePath.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Allabex.Core.DomainModels.Abstract.Models;
using Allabex.Core.DomainModels.Common.UI;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.DomainObjects.EavLoader;
using Allabex.Core.DomainObjects.EavLoader.Settings;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.DbClient;
using Allabex.DbClient.Client;
using Allabex.FileArchive.DomainObjects;
using Allabex.Reports.Core;
using Allabex.Reports.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.Commands.AppUpdate;
using Allabex.Svod.DomainObjects.Commands.AppUpdate.Dialogs;
using Allabex.Svod.DomainObjects.Reports.AppUpdate;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.AddyBankIdent;
using Allabex.Svod.Utils.EParliament.Client;
using Allabex.Svod.Utils.PaymentRegesty;
using Allabex.Svod.Utils.Ufk;
using Allabex.Svod.Utils.Ufk.RegistrationUcn;
using Allabex.Svod.Utils.Ufk.v2;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.Events.Events;
using Allabex.Svod.Views.Events.Events.AppUpdate;
using Allabex.Svod.Views.UI.AppUpdate;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
    public partial class SvodUpdateManagerPresenter : BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>
    {
        /// <summary>
        /// Registers each chosen local folder (args.Item2) as a client-files frame under args.Item1
        /// and uploads every file that frame lists. Folders are handled one at a time in the order
        /// given. For each folder, LoadNomenclature must run first, because EavLoader reads the
        /// file list from the frame id it returns. An empty folder list does nothing and shows no
        /// dialog.
        /// </summary>
        private async void AddClientFolder(object sender, ViewEventArgs<int, IEnumerable<string>> args, CancellationToken token)
        {
            try
            {
                await TaskBuilder.FromAsync(async (token) =>
                {
                    // Any failure inside this block, in the catalogue or during upload, is
                    // passed on to the outer handler, and files already sent stay on
                    // the server.
                    try
                    {
                        // Catalogue folder id for client files; AddServerFile passes 5 for server
                        // scripts.
                        const int CLIENT_FILES_FOLDER_ID = 4;

                        foreach (string folderPath in args.Item2)
                        {
                            //загрузка клиента
                            SvodFolderSetting setting = new SvodFolderSetting();
                            setting.FolderPath = folderPath;
                            // Non-recursive scan with the mask "*", so the setting covers only the
                            // folder itself.
                            setting.FolderRecurs = false;
                            setting.FolderMask = "*";
                            // GenValue is 1 here and 0 in AddServerFile; that value and the folder
                            // id are what separate the two uploads.
                            setting.GenValue = 1;
                            setting.GenValueImports = new Dictionary<string, ImportSettings>();
                            setting.IsDeleteExcluded = false;
                            setting.ReplaceApplicationLoaderName = "\"ЭБП КС\"";
                            int frameId = SvodNomenclatureObject.LoadNomenclature(base.DataSource, CLIENT_FILES_FOLDER_ID, args.Item1, 1, setting);

                            string file;

                            // Reads back the files recorded for the new frame. Each FilePath
                            // serves as the local source and, unchanged, as the remote target.
                            var infos = EavLoader.GetClientFilesFromFrameWithHashSUM(DataSource, frameId);

                            foreach (var info in infos)
                            {
                                // The existence check gets a leading slash, but UploadFile below
                                // receives FilePath without it. The file is sent in either branch,
                                // whether or not GetFileAttrs returned attributes.
                                var attrs = GetFileAttrs(sftp, string.Format("/{0}", info.FilePath));
                                if (attrs == null)
                                {
                                    file = info.FilePath;
                                    using (var stream = File.OpenRead(info.FilePath))
                                        sftp.UploadFile(stream, file);
                                }
                                else
                                {
                                    file = info.FilePath;
                                    using (var stream = File.OpenRead(info.FilePath))
                                        sftp.UploadFile(stream, file);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                }).RunInViewContext(ViewContext, "Добавление файлов клиента...");
            }
            catch (Exception ex)
            {
                // Reached for any failure inside the task, including a failed catalogue load or
                // upload part-way through the list.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка добавления файлов клиента", ex);
            }
        }

        /// <summary>
        /// Creates a server directory named args.Item2; args.Item1 is not read.
        /// </summary>
        private async void AddNewDirectory(object sender, ViewEventArgs<int, string> args, CancellationToken token)
        {
            try
            {
                // Stays 0 on success and is set to -1 only by the catch below. The task's own
                // return value is never read, so this local is how a failure reaches the warning
                // after the await.
                int result = 0;

                await TaskBuilder.FromAsync(async (token) =>
                {
                    try
                    {
                        // The name is created both under /clientFiles and at the root, in that
                        // order. If the first call fails, the second is not attempted, and -1 is
                        // returned and a warning is shown.
                        sftp.CreateDirectory(string.Format("/clientFiles/{0}", args.Item2));
                        sftp.CreateDirectory(string.Format("/{0}", args.Item2));
                        return await Task.FromResult(0);
                    }
                    catch (Exception)
                    {
                        result = -1;
                        return await Task.FromResult(-1);
                    }
                }).RunInViewContext(ViewContext, "Добавление каталога...");

                if (result == -1)
                {
                    ChooseBox.Show("Ошибка добавления каталога", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка добавления каталога", ex);
            }
        }

        /// <summary>
        /// Registers args.FolderName as a server-scripts frame under args.FrameId and uploads the
        /// scripts the frame lists, skipping any already on the server. The skipped paths are
        /// handed to the view when the task ends.
        /// </summary>
        private async void AddServerFile(object sender, AddServerFileEventArgs args, CancellationToken token)
        {
            try
            {
                string result = string.Empty;

                await TaskBuilder.FromAsync(async (token) =>
                {
                    // Catalogue folder id for server scripts, paired with GenValue 0 below.
                    const int SERVER_FILES_FOLDER_ID = 5;

                    SvodFolderSetting setting = new SvodFolderSetting();
                    setting.FolderPath = args.FolderName;
                    setting.FolderRecurs = false;
                    setting.FolderMask = "*";
                    setting.GenValue = 0;
                    setting.GenValueImports = new Dictionary<string, ImportSettings>();
                    setting.IsDeleteExcluded = false;
                    setting.ReplaceApplicationLoaderName = "\"ЭБП КС\"";
                    int frameId = SvodNomenclatureObject.LoadNomenclature(base.DataSource, SERVER_FILES_FOLDER_ID, args.FrameId, 1, setting);

                    // Unlike the client upload, the list comes from GetServerScriptFiles rather
                    // than the hash-sum query.
                    var infos = EavLoader.GetServerScriptFiles(DataSource, frameId);

                    string file = "";

                    result = string.Empty;

                    // A file whose server path already has attributes is not sent. Its path is
                    // appended with "; \n" instead, so two existing files a.sql and b.sql give
                    // "a.sql; \nb.sql; \n".
                    foreach (var info in infos)
                    {
                        var attrs = GetFileAttrs(sftp, string.Format("/{0}", info.FilePath));
                        if (attrs == null)
                        {
                            file = info.FilePath;
                            using (var stream = File.OpenRead(info.FilePath))
                                sftp.UploadFile(stream, file);
                        }
                        else
                        {
                            result += info.FilePath + "; \n";
                        }
                    }

                    return result;

                }).RunInViewContext(ViewContext, "Добавление скриптов...");

                // An empty string here means every listed file was uploaded, or the frame listed
                // none.
                View.FinishAddServerFiles(result);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка добавления скриптов", ex);
            }
        }

        /// <summary>
        /// Compares the client files of the frame in the row's CFF_ID column with their server
        /// copies. If every entry is present and matches, a no-errors message is shown. The first
        /// missing entry stops the check and shows the integrity-violated message. The first hash
        /// mismatch throws an exception naming that file, which ends up in SaveAndShowError instead
        /// of either message.
        /// </summary>
        private async void CheckFilesIntegrity(object sender, ViewEventArgs<DataRow> args, CancellationToken token)
        {
            try
            {
                bool result = false;

                await TaskBuilder.FromAsync(async (token) =>
                {
                    result = false;

                    IEnumerable<ClientFileInfo> files = EavLoader.GetClientFilesFromFrameWithHashSUM(DataSource, args.Item1.Field<int>("CFF_ID"));

                    foreach (ClientFileInfo info in files)
                    {
                        var attrs = GetFileAttrs(sftp, string.Format("/{0}", info.FilePath));
                        if (attrs == null)
                        {
                            // Returning here leaves the captured result false, which selects the
                            // integrity-violated message below.
                            return await Task.FromResult(false);
                        }
                        else
                        {
                            // Directories have no hash to compare; only their presence counts.
                            if (!attrs.IsDirectory)
                            {
                                string hash = GetFileMd5Hash(sftp, string.Format("/{0}", info.FilePath));

                                if (hash != info.HashSum)
                                {
                                    throw new Exception(string.Format("Не совпадает md5 hash у файла {0}.", info.FilePath));
                                }
                            }
                        }
                    }

                    // Reached only when every entry was present and every file hash matched. An
                    // empty file list also ends here, with true.
                    result = true;

                    return await Task.FromResult(true);

                }).RunInViewContext(ViewContext, "Проверка файлов клиента...");

                if (result)
                {
                    ChooseBox.Show("Ошибок нет", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                }
                else
                {
                    ChooseBox.Show("Нарушена целостность файлов", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                }

            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка проверки Файлов", ex);
            }
        }

        /// <summary>
        /// Walks the same file list as CheckFilesIntegrity but records a mismatch instead of
        /// throwing. The loop continues after a mismatch, so when several files differ, the message
        /// names the last one checked. A missing entry ends the walk at once with whatever was
        /// found so far. A mismatch found before it is still shown, while a missing entry with no
        /// earlier mismatch shows nothing.
        /// </summary>
        private async void CheckScriptIntegrity(object sender, ViewEventArgs<DataRow> args, CancellationToken token)
        {
            try
            {
                (int, string) result = (0, null);

                await TaskBuilder.FromAsync(async (token) =>
                {
                    // Reset inside the body so each run starts from the no-mismatch code 0.
                    result = (0, null);

                    IEnumerable<ClientFileInfo> files = EavLoader.GetClientFilesFromFrameWithHashSUM(DataSource, args.Item1.Field<int>("CFF_ID"));

                    foreach (ClientFileInfo info in files)
                    {
                        var attrs = GetFileAttrs(sftp, string.Format("/{0}", info.FilePath));
                        if (attrs == null)
                        {
                            return await Task.FromResult(result);
                        }
                        else
                        {
                            if (!attrs.IsDirectory)
                            {
                                string hash = GetFileMd5Hash(sftp, string.Format("/{0}", info.FilePath));

                                if (hash != info.HashSum)
                                {
                                    result = (1, "Не совпадает md5 hash у файла " + info.FilePath + ". Перезаписать?");
                                }
                            }
                        }
                    }

                    return await Task.FromResult(result);

                }).RunInViewContext(ViewContext, "Проверка скрипта...");

                // Code 0 means no mismatch was recorded, and then no dialog appears.
                if (result.Item1 != 0)
                {
                    await ChooseBox.ShowAsync(result.Item2, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information, token);
                }

            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка проверки скрипта", ex);
            }
        }

        /// <summary>
        /// For each selected row, builds a remote folder and a local path prefix from the row's
        /// flag columns. It then looks up the scripts registered for that path on the chosen day
        /// and uploads each one not yet on the server. Notes about empty dates and skipped files
        /// accumulate in result, which is shown in a dialog and then passed to
        /// FinishDeleteServerFilesRegion.
        /// </summary>
        private async void MoveScripts(object sender, ViewEventArgs<IEnumerable<DataRow>, DateTime> args, CancellationToken token)
        {
            try
            {
                string result = string.Empty;

                await TaskBuilder.FromAsync(async (token) =>
                {
                    result = string.Empty;

                    foreach (var row in args.Item1)
                    {
                        string localPath = string.Empty;
                        string remotePath = string.Empty;

                        // A segment is added only when the flag column's text equals "true", and
                        // segments are appended in this fixed order. With CHECK_CFF_ID and
                        // CHECK_REPORTS set, remotePath becomes "clientFiles//reports/" and
                        // localPath becomes CFF_PATH + "/" + REPORTS + "/".
                        if (row["CHECK_CFF_ID"].ToString() == "true")
                        {
                            remotePath = "clientFiles/";
                            localPath = row["CFF_PATH"] + "/";
                        }
                        // Later segments append to whatever earlier ones built. When CHECK_CFF_ID
                        // is not set, they start from an empty string, so remotePath begins with
                        // "/".
                        if (row["CHECK_STORED_PROCEDURE"].ToString() == "true")
                        {
                            remotePath += "/dataBaseScripts/";
                            localPath += row["STORED_PROCEDURE"] + "/";
                        }
                        if (row["CHECK_INITIAL_UPLOAD"].ToString() == "true")
                        {
                            remotePath += "/initialUpload/";
                            localPath += row["INITIAL_UPLOAD"] + "/";
                        }
                        if (row["CHECK_OPERATIONS"].ToString() == "true")
                        {
                            remotePath += "/operations/";
                            localPath += row["OPERATIONS"] + "/";
                        }
                        if (row["CHECK_REPORTS"].ToString() == "true")
                        {
                            remotePath += "/reports/";
                            localPath += row["REPORTS"] + "/";
                        }
                        if (row["CHECK_REPORTS_MANAGER"].ToString() == "true")
                        {
                            remotePath += "/reportsManager/";
                            localPath += row["REPORTS_MANAGER"] + "/";
                        }

                        // The window runs from args.Item2 to 23:59:59 later; a date at 00:00 gives
                        // 00:00:00 through 23:59:59 of that day. The searched path is localPath
                        // plus another "/" and the row's CFF_FILE.
                        var rows = DataSource.GetData(SQL.SELECT_SCRIPT_BY_DATE_AND_PATH, 
                            new { localPath = localPath + "/" + row["CFF_FILE"], BeginDate = args.Item2, EndDate = args.Item2.AddHours(23).AddMinutes(59).AddSeconds(59) });

                        // An empty lookup only adds a note, and processing goes on with the next
                        // row.
                        if (rows.Rows.Count == 0)
                        {
                            result += "Отсутствует Файл за данную дату.\n";
                        }

                        foreach (DataRow rowScript in rows.Rows)
                        {
                            // Uploads happen only while the isCheck field is true; otherwise found
                            // scripts are passed over with no message.
                            if (isCheck)
                            {
                                var attrs = GetFileAttrs(sftp, string.Format("/{0}{1}/{2}", remotePath, rowScript["SCRIPT_FILE_FOLDER"], rowScript["SCRIPT_FILE_NAME"]));

                                // A script already on the server is not uploaded again. Its path
                                // is reported with a "/script/" prefix in the text.
                                if (attrs != null)
                                {
                                    result += string.Format("Файл будет пропущен! Такой уже был загружен:\n/script/{0}{1}/{2}.", remotePath, rowScript["SCRIPT_FILE_FOLDER"], rowScript["SCRIPT_FILE_NAME"]);
                                }
                                else
                                {
                                    // Cancellation is checked only before each upload. It returns
                                    // the text built so far and skips the dialog below, but the
                                    // captured result still carries that text to
                                    // FinishDeleteServerFilesRegion.
                                    if (token.IsCancellationRequested)
                                        return result;

                                    using (var stream = File.OpenRead(rowScript["SCRIPT_PATH"].ToString()))
                                        sftp.UploadFile(stream, string.Format("/{0}{1}/{2}", remotePath, rowScript["SCRIPT_FILE_FOLDER"], rowScript["SCRIPT_FILE_NAME"]));
                                }
                            }
                        }                        
                    }

                    // Shown even when result is empty, which is the case when every found script
                    // was uploaded without notes.
                    ChooseBox.Show(result, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                    return result;

                }).RunInViewContext(ViewContext, "Перемещение скриптов...");

                View.FinishDeleteServerFilesRegion(result);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка перемещения скриптов", ex);
            }
        }

        /// <summary>
        /// Downloads the server entry at "/" + CF_PATH + "/" + CF_FILE of the selected row to the
        /// local path args.Item2. If that local path is an existing directory, the folder download
        /// helper is used; otherwise the file helper is used. Both report an int code that is read
        /// after the await.
        /// </summary>
        private async void SaveFile(object sender, ViewEventArgs<DataRow, string> args, CancellationToken token)
        {
            try
            {
                // Filled by whichever download helper runs, because the code in the captured local
                // is what the dialogs below test.
                int result = 0;

                if (Directory.Exists(args.Item2))
                {
                    await TaskBuilder.FromAsync(async (token) =>
                    {
                        result = await SftpFolderDownloadSaveFolder(sftp, string.Format("/{0}", args.Item1.Field<string>("CF_PATH") + "/" + args.Item1.Field<string>("CF_FILE")), args.Item2);
                        return result;

                    }).RunInViewContext(ViewContext, "Скачивание версии клиента...");
                }
                else
                {
                    await TaskBuilder.FromAsync(async (token) =>
                    {
                        result = await SftpFileDownloadSaveFolder(sftp, string.Format("/{0}", args.Item1.Field<string>("CF_PATH") + "/" + args.Item1.Field<string>("CF_FILE")), args.Item2);
                        return result;

                    }).RunInViewContext(ViewContext, "Скачивание файла клиента...");
                }
                
                // -1 leads to the not-found warning and -2 to the save-error warning; any other
                // code shows nothing.
                if (result == -1)
                {
                    ChooseBox.Show("Файл не найден", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                }
                else if (result == -2)
                {
                    ChooseBox.Show("Ошибка сохранения файла", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка сохранения файла", ex);
            }
        }
    }
}
