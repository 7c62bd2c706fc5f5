/*
 * Presents the list of saved-form files and downloads them to disk in two ways: one file at a time
 * when the view raises LoadFile, or as a batch when the DOWNLOAD_ALL_FILES group operation
 * arrives. Both paths find the file's record through SimpleModel.GetRecord by FileLink. Both build
 * SvodLoadFileArguments from the event's file description and the record's STORAGE_TYPE and PATH
 * columns. The single-file path hands a list to BaseSvodPresenterUtils.LoadFile. The batch path
 * runs one background command that calls ModelUtils.LoadAndSaveFile for each file and reports the
 * target folder at the end.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainModels.Admin;
    using Allabex.Svod.DomainModels.Report.TaskList;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Report.TaskList;
    using Allabex.Core.Data;
    using Allabex.Svod.Utils.Enums;

    public class SavedFormFileListViewPresenter
        : BaseDictionaryPresenterTemplate<ISavedFormFileListViewView, SavedFormFileListViewModel>
    {
        #region Subscriptions

        /// <summary>
        /// Base subscriptions are made first, and the LoadFile handler is detached before the base
        /// unsubscribes, so teardown mirrors setup. Without the detach, the view's event would keep
        /// a reference to this presenter.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.LoadFile += View_LoadFile;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadFile -= View_LoadFile;

            base.UnsubscribeFromViewEvents();
        }

        #endregion

        /// <summary>
        /// Wraps the single requested file in a one-element list for
        /// BaseSvodPresenterUtils.LoadFile. dr is dereferenced without a check, so a record must
        /// exist for the file's FileLink.
        /// </summary>
        private void View_LoadFile(IBaseSvodView sender, LoadFileEventArgs args)
        {
            LoadFileDescription file = args.File;

            // Поиск строки с данными о файле
            DataRow dr = SimpleModel.GetRecord(file.FileLink);
            var files = new List<SvodLoadFileArguments>();
            // StorageType falls back to 0 when the row has no STORAGE_TYPE column or
            // Utils.IsNullOrDBNullOrEmpty reports its value. Otherwise a stored 2 becomes byte 2
            // and is cast to SvodFilesStorageType, and Convert.ToByte throws OverflowException
            // outside 0–255. AlternativePath is the PATH column as text, or an empty string when
            // that column is absent.
            files.Add(new SvodLoadFileArguments
                      {
                          FileLink = file.FileLink,
                          // Имя файла.  Тип = string.
                          FileName = file.FileName,
                          // Объект для сохранения файла.  Тип = System.IO.Stream.
                          OutputStream = file.OutputStream,
                          // Тип сущности/объекта, к которому привязаны файлы, загружаемые в БД
                          ParentType = SvodFileParentType.SavedForms,
                          // Полный путь для сохранения на диск загружаемого файла.
                          PathToSave = file.PathToSave,
                          // Тип хранилища, в котором расположен файл.  Тип = SvodFilesStorageType перечисление.
                          StorageType = (SvodFilesStorageType)(dr.Table.Columns.Contains("STORAGE_TYPE")
                                  && !Utils.IsNullOrDBNullOrEmpty(dr["STORAGE_TYPE"])
                                      ? System.Convert.ToByte(dr["STORAGE_TYPE"])
                                      : (byte)0),
                          // Алтернативный путь к каталогу с файлами (не путь к файлу, а путь к каталогу)
                          AlternativePath = dr.Table.Columns.Contains("PATH") ? dr["PATH"].ToString() : string.Empty,
                          SavedFormLink = file.SavedFormLink
                      });

            BaseSvodPresenterUtils.LoadFile(this, View, files);
        }

        #region Фоновые операции

        /// <summary>
        /// Downloads every file in fileList inside a single background command. Progress text goes
        /// through ModelUtils.ShowBgState, and the final message and error display go through the
        /// OnCompleted and OnFailed callbacks.
        /// </summary>
        private void LoadFiles(List<LoadFileEventArgs> fileList)
        {
            BeginBackgroundCommand("Загрузка файлов...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    // Идем по всем файлам в списке
                    for (var i = 0; i < fileList.Count; i++)
                    {
                        // The counter is one-based, so three files show 1 of 3, then 2 of 3, then
                        // 3 of 3.
                        ModelUtils.ShowBgState(bgHandler, 0, string.Format("Загрузка файлов ({0} из {1})...", i + 1, fileList.Count));
                        // FileName is rewritten in place on the caller's LoadFileDescription with
                        // a one-based index prefix: report.pdf at i = 0 becomes 1_report.pdf. The
                        // caller's event args keep the new name afterwards.
                        LoadFileDescription file = fileList[i].File;
                        // Имя файла
                        file.FileName = string.Format("{0}_{1}", i + 1, file.FileName);

                        // Поиск строки с данными о файле
                        DataRow dr = SimpleModel.GetRecord(file.FileLink);

                        // Arguments are built the same way as in View_LoadFile, including the
                        // STORAGE_TYPE fallback to 0 and the empty AlternativePath. Each file is
                        // loaded and saved immediately through DataSource instead of being
                        // collected into a list.
                        ModelUtils.LoadAndSaveFile(bgHandler, DataSource, new SvodLoadFileArguments
                                                                          {
                                                                              FileLink = file.FileLink,
                                                                              // Имя файла.  Тип = string.
                                                                              FileName = file.FileName,
                                                                              // Объект для сохранения файла.  Тип = System.IO.Stream.
                                                                              OutputStream = file.OutputStream,
                                                                              // Тип сущности/объекта, к которому привязаны файлы, загружаемые в БД
                                                                              ParentType = SvodFileParentType.SavedForms,
                                                                              // Полный путь для сохранения на диск загружаемого файла.
                                                                              PathToSave = file.PathToSave,
                                                                              // Тип хранилища, в котором расположен файл.  Тип = SvodFilesStorageType перечисление.
                                                                              StorageType = (SvodFilesStorageType)(dr.Table.Columns.Contains("STORAGE_TYPE")
                                                                                &&
                                                                                !Utils.IsNullOrDBNullOrEmpty(dr["STORAGE_TYPE"])
                                                                                    ? Convert.ToByte(dr["STORAGE_TYPE"])
                                                                                    : (byte) 0),
                                                                              // Алтернативный путь к каталогу с файлами (не путь к файлу, а путь к каталогу)
                                                                              AlternativePath = dr.Table.Columns.Contains("PATH") ? dr["PATH"].ToString() : string.Empty,
                                                                              SavedFormLink = file.SavedFormLink
                                                                          });
                    }

                    // result is an out parameter, so it must be assigned; it carries nothing here.
                    result = null;

                    return true;
                })
                .OnProgress(OnProgress)
                .OnCompleted((s, e) =>
                             {
                                 // The checks guard First(). The message names only the directory
                                 // of the first file's PathToSave.
                                 if (fileList != null && fileList.Any())
                                 {
                                     LoadFileEventArgs firstFile = fileList.First();
                                     ChooseBox.Show(
                                                       string.Format("Файлы успешно сохранены в каталоге '{0}'",
                                                                     new FileInfo(firstFile.File.PathToSave).Directory.FullName),
                                                       "Внимание", ChooseBoxButtons.OK, ChooseIcons.BalloonInfo);
                                 }
                             })
                .OnFailed((s, e) => Tasks.SaveAndShowSvodError("Ошибка при загрузке файла", e)));
        }

        /// <summary>
        /// DOWNLOAD_ALL_FILES expects Additional["FILES_LIST"] to hold a
        /// List&lt;LoadFileEventArgs&gt;; the cast throws InvalidCastException for anything else.
        /// Every other operation code goes to the base implementation.
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "DOWNLOAD_ALL_FILES":
                    var fileList = (List<LoadFileEventArgs>)args.Additional["FILES_LIST"];
                    LoadFiles(fileList);
                    break;
                default:
                    base.BackgroundOperation(args);

                    break;
            }
        }

        #endregion
    }
}
