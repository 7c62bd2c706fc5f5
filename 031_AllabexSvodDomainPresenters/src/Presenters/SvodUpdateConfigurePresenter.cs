/*
 * Drives the window that assembles an application update from client files, client folders, SQL
 * scripts, SQL folders and exported report forms. The view raises named UI calls, and this
 * presenter turns each into either a direct model call or a background command. In a background
 * command, a worker lambda asks the model to add files and stores the returned update in m_update.
 * A completion callback then reloads the view from m_update when the model reports new files, or
 * shows a message when it does not. The model's NewFilesAdded flag is cleared before every add so
 * that this check reflects only that run. Closing the window releases the model's block through
 * DeleteBlock.
 */
using System; 
using System.IO;
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.Utils.ApplicationUpdate;
using Allabex.Svod.Views.UI;
using DictionaryCollection = Allabex.Core.Collections.SerializableDictionary<string, object>;
using Allabex.Svod.DomainModels.Report;
using Allabex.Core.Collections;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainPresenters.Presenters.Generator;
using System.Linq;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainPresenters.Presenters.Dictions;
using Allabex.Svod.Utils.DataSetProviders;
using Allabex.Svod.Utils;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Editing;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Представляет ведущего окна конфигурации обновлений
    /// </summary>
    public class SvodUpdateConfigurePresenter : SimplePresenter<ISvodUpdateConfigureView, SvodUpdateConfigureModel>
    {
        /// <summary>
        /// Текущее обновление
        /// </summary>
        private SvodUpdate m_update;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model">Используемая модель</param>
        public SvodUpdateConfigurePresenter(SvodUpdateConfigureModel model)
            : base(model)
        {
            // Subscribed here so the model's block is released whenever the window closes,
            // whichever path leads to closing.
            Closing += this.DeleteBlock;
        }

        #region Переопределяемые методы

        /// <summary>
        /// Подписаться на события формы
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // Hooks the settings request after the base subscriptions are in place.
            View.OpenSettings += this.View_OpenSettings; 
        }

        /// <summary>
        /// Отписаться от событий формы
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Detaches in the reverse order of SubscribeToViewEvents, so the presenter's own
            // handler goes before the base handlers.
            View.OpenSettings -= this.View_OpenSettings; 
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Opens the options presenter with the "UPDATE" state, then reloads the user options into
        /// the model once BeginOpen has returned.
        /// </summary>
        private void View_OpenSettings(ISvodUpdateConfigureView sender, ViewEventArgs args)
        {
            var svodOptionPresenter = this.ResolveSimplePresenter<SvodOptionsPresenter>();
            svodOptionPresenter.BeginOpen(new SvodOptionsViewState("UPDATE"));
            this.SimpleModel.LoadUserOptions();
        }

        /// <summary>
        /// Обработчик события открытия вида
        /// </summary>
        /// <param name="viewState">Состояние, в котором был открыт вид</param>
        public override void OnOpened(IViewState viewState)
        {
            // The update data is pushed to the view only when the model already holds some, so
            // opening with no data leaves the view's defaults in place.
            base.OnOpened(viewState);            
            if (SimpleModel.UpdateData != null)
            {
                View.LoadUpdateData(this.SimpleModel.UpdateData);
            }

            // Read-only mode follows BlockByUser on every open, even when no update data was
            // loaded.
            View.ReadOnly(SimpleModel.BlockByUser);
        }

        /// <summary>
        /// Метод для получения идентификатора ведущего, выбираемого.
        /// </summary>
        /// <param name="selectingViewEventArgs">Аргументы события того, что пользователь собирается выбрать значение</param>
        /// <returns>Если не null, то идентификатор ведущего</returns>
        public override PresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // The incoming RelationID becomes the key's identifier, so OnValuesSelected later
            // receives the same ID to dispatch on; any other relation gets null and has no
            // selectable presenter.
            switch (selectingViewEventArgs.RelationID)
            {
                case "REPORT_GENERATOR":
                    return new PresenterKey(typeof(ReportFormListPresenter), selectingViewEventArgs.RelationID);
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    return new PresenterKey(typeof(Allabex.Svod.DomainPresenters.Presenters.CheckSums.CheckSumsPresenter), selectingViewEventArgs.RelationID, null, null);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Обработчик события того, что пользователь выбрал значения
        /// </summary>
        /// <param name="modifyingContext">Контекст значения, его данные, и другая доп. информация об этом</param>
        /// <param name="selectedValues">Выбранные значения</param>
        /// <param name="sender">Отправитель события, ведущий, или др. объект</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
		{
			// Only REPORT_GENERATOR selections are acted on; any other relation ID falls out of
			// the switch and does nothing.
			switch (modifyingContext.RelationID) {
				case "REPORT_GENERATOR":
					// Current must be a dictionary holding the bool keys ExportDictions, ExportEOD
					// and ExportKS and the DateTime key Date; a missing key or a wrong type throws
					// during the casts below.
					var properties = (DictionaryCollection)modifyingContext.Current;
					// Each selected row must carry an int under LINK_FORM, and the resulting list
					// both selects the forms to export and decides below whether the output file
					// is renamed.
					var exportLinks = selectedValues.Select(i => (int) i["LINK_FORM"]).ToList();
					// The export goes to the temp directory as a single unarchived SQL script,
					// which the code below treats as one file path.
					var exportIdentifier = new ReportFormExportIdentifier() {
						DirectotyToSave = Path.GetTempPath(), PackToArchive = false, SaveToSomeFiles = false,
						SaveToSqlScript = true, Links = exportLinks, ExportDictions = (bool)properties["ExportDictions"],
						ExportEOD = (bool)properties["ExportEOD"], ExportKS = (bool)properties["ExportKS"]
					};
					// The export model is resolved against this presenter's DataSource, with the
					// identifier built above.
					var exportModel = SimpleModelProvider.ResolveModel<ReportFormExportModel>(DataSource, exportIdentifier);
					var message = "Экспорт";
					// Export, optional rename and the add to the update all run in the background
					// handler, so the UI thread never waits on file I/O.
					var backgroundHandlerWithResult = new BackgroundHandlerInViewContextBuilder(
						(IBackgroundHandler bghandler, out object result, object[] arguments) =>
						{
							result = null;
							// GetData is called before Export, so the model is filled with data
							// before it writes the script.
							exportModel.GetData();
							var exportResult = exportModel.Export(bghandler, "RA_FORM_EXPORT", exportLinks);
							// Only the first returned path is used; an empty result throws here.
							var path = exportResult[0];
							var fileName=path;
							// With several forms the file is renamed with a time suffix so
							// repeated exports do not reuse one name. For example,
							// "C:\Temp\export.sql" at 14:05:00.123 becomes
							// "C:\Temp\export_140500123.sql". Substring drops the last four
							// characters, which assumes a ".sql" extension. Two exports in the same
							// second and millisecond collide, and the existing file is deleted
							// first so File.Move does not throw.
							if (exportLinks.Count > 1) { 
								var time = DateTime.Now;
								fileName = string.Format("{0}_{1:00}{2:00}{3:00}{4:000}.sql", path.Substring(0, path.Length - 4), time.Hour,
									time.Minute, time.Second, time.Millisecond);
								if (File.Exists(fileName))
								{
									File.Delete(fileName);
								}
								File.Move(path, fileName);
							}
							// The flag is cleared inside the worker, just before the add, so the
							// completion callback sees only what this add set.
							this.SimpleModel.NewFilesAdded = false;
							// The model receives one FileInfo with the date taken from the
							// selection context, and the returned update is kept for the
							// completion callback.
							m_update = this.SimpleModel.AddSqlFilesToUpdate(new List<FileInfo>{ new FileInfo(fileName) }, (DateTime)properties["Date"]);
							return true;
						});
					// On completion, a false flag means the model added nothing, and the user sees
					// that the forms were already placed.
					var backgroundHandlerWithOnCompleted = backgroundHandlerWithResult.OnCompleted(new OnCompletedCommand((object s, CompleteState e) =>
						{
							if (this.SimpleModel.NewFilesAdded)
							{
								this.View.LoadUpdateData(m_update);
								this.View.AfterSqlFileAdded();
							}
							else
							{
								this.View.ShowDialog("Формы уже были выставлены");
							}
						}));
					BeginBackgroundCommand(message, backgroundHandlerWithOnCompleted); 
					break;
			}
        }

        /// <summary>
        /// Обработчик вызова со стороны вида
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Информация о событии</param>
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            // Each case returns on its own. The add cases clear NewFilesAdded and run in the
            // background, the script edit cases call the model directly, and any unknown event
            // goes to the base handler.
            switch (e.Event)
            {
                case "GET_DATA_FROM_SERVER":
                    {
                        var message = "Загрузка данных с сервера обновления";
                        // The worker is the private GetDataFromServer method, which fills
                        // m_update.
                        var backgroundHandlerWithResult = new BackgroundHandlerInViewContextBuilder(GetDataFromServer);
                        var backgroundHandlerWithOnCompleted = backgroundHandlerWithResult.OnCompleted(
                            new OnCompletedCommand((object s1, CompleteState e1) =>
                            {
                                // When the server returns no update, the view keeps its current
                                // data, but read-only mode is still refreshed from BlockByUser.
                                if (m_update != null)
                                {
                                    this.View.LoadUpdateData(m_update);
                                }
                                this.View.ReadOnly(SimpleModel.BlockByUser);
                            }));
                        BeginBackgroundCommand(message, backgroundHandlerWithOnCompleted);
                        return;
                    }
                case "ADD_CLIENT_FOLDER":
                    {
                        // Data[0] is the folder path and Data[1] the root path, which the model
                        // receives as given.
                        var directory = new DirectoryInfo((string)e.Data[0]);
                        var rootPath = (string)e.Data[1];
                        // The flag is cleared on the UI thread before the background command
                        // starts.
                        this.SimpleModel.NewFilesAdded = false;
                        var message = "Добавление новых файлов";
                        var backgroundHandlerWithResult = new BackgroundHandlerInViewContextBuilder(
                            (IBackgroundHandler bghandler, out object result, object[] arguments) =>
                            {
                                result = null;
                                m_update = this.SimpleModel.AddClientFolderToUpdate(directory, rootPath);
                                return true;
                            });
                        var backgroundHandlerWithOnCompleted = backgroundHandlerWithResult.OnCompleted(new OnCompletedCommand((object s1, CompleteState e1) =>
                        {
                            // After client files are added, the view is also switched into edit
                            // state.
                            if (this.SimpleModel.NewFilesAdded)
                            {
                                this.View.LoadUpdateData(m_update);
                                this.View.SetEditState(true);
                            }
                            else
                            {
                                this.View.ShowDialog("Нет новых файлов для добавления");
                            }
                        }));
                        BeginBackgroundCommand(message, backgroundHandlerWithOnCompleted);
                        return;
                    }
                case "ADD_CLIENT_FILE":
                    {
                        // Data[0] is a list of file paths and Data[1] the root path.
                        var list = (List<string>)e.Data[0];
                        var rootPath = (string)e.Data[1];
                        this.SimpleModel.NewFilesAdded = false;
                        var message = "Добавление файлa";
                        var backgroundHandlerWithResult = new BackgroundHandlerInViewContextBuilder(
                            (IBackgroundHandler bghandler, out object result, object[] arguments) =>
                            {
                                result = null;
                                // The paths become FileInfo objects inside the worker, so a bad
                                // path fails in the background rather than on the UI thread.
                                m_update = this.SimpleModel.AddClientFilesToUpdate(list.Select(path => new FileInfo(path)).ToList(), rootPath);
                                return true;
                            });
                        var backgroundHandlerWithOnCompleted = backgroundHandlerWithResult.OnCompleted(new OnCompletedCommand((object s1, CompleteState e1) =>
                        {
                            if (this.SimpleModel.NewFilesAdded)
                            {
                                this.View.LoadUpdateData(m_update);
                                this.View.SetEditState(true);
                            }
                            else
                            {
                                // For client files, a false flag is reported to the user as a
                                // newer copy already being on the server.
                                this.View.ShowDialog("На сервере более новый файл");
                            }
                        }));
                        BeginBackgroundCommand(message, backgroundHandlerWithOnCompleted);
                        return;
                    }
                case "ADD_SQL_FOLDER":
                    {
                        var directory = new DirectoryInfo((string)e.Data[0]);
                        // Data[1] must be a boxed DateTime; the model receives it as the date for
                        // the scripts in the folder.
                        var date = (DateTime)e.Data[1];
                        this.SimpleModel.NewFilesAdded = false;
                        var message = "Добавление новых файлов";
                        var backgroundHandlerWithResult = new BackgroundHandlerInViewContextBuilder(
                            (IBackgroundHandler bghandler, out object result, object[] arguments) =>
                            {
                                result = null;
                                m_update = this.SimpleModel.AddSqlFolderToUpdate(directory, date);
                                return true;
                            });
                        var backgroundHandlerWithOnCompleted = backgroundHandlerWithResult.OnCompleted(new OnCompletedCommand((object s1, CompleteState e1) =>
                        {
                            if (this.SimpleModel.NewFilesAdded)
                            {
                                this.View.LoadUpdateData(m_update);
                                // Folder adds end with AfterSqlFolderAdded, while single SQL files
                                // end with AfterSqlFileAdded.
                                this.View.AfterSqlFolderAdded();
                            }
                            else
                            {
                                this.View.ShowDialog("Нет новых файлов для добавления");
                            }
                        }));
                        BeginBackgroundCommand(message, backgroundHandlerWithOnCompleted);
                        return;
                    }
                case "ADD_SQL_FILE":
                    {
                        // Unlike ADD_CLIENT_FILE, the paths become FileInfo objects here on the UI
                        // thread, before the background command starts.
                        var list = ((List<string>)e.Data[0]).Select(path => new FileInfo(path)).ToList();
                        var date = (DateTime)e.Data[1];
                        this.SimpleModel.NewFilesAdded = false;
                        var message = "Добавление файлов";
                        var backgroundHandlerWithResult = new BackgroundHandlerInViewContextBuilder(
                            (IBackgroundHandler bghandler, out object result, object[] arguments) =>
                            {
                                result = null;
                                m_update = this.SimpleModel.AddSqlFilesToUpdate(list, date);
                                return true;
                            });
                        var backgroundHandlerWithOnCompleted = backgroundHandlerWithResult.OnCompleted(new OnCompletedCommand((object s1, CompleteState e1) =>
                        {
                            if (this.SimpleModel.NewFilesAdded)
                            {
                                this.View.LoadUpdateData(m_update);
                                this.View.AfterSqlFileAdded();
                            }
                            else
                            {
                                this.View.ShowDialog("Нет новых файлов для добавления");
                            }
                        }));
                        BeginBackgroundCommand(message, backgroundHandlerWithOnCompleted);
                        return;
                    }
                case "CHANGE_SQL_SCRIPT_VERSION":
                    {
                        // Both values go through ToString, so a null entry throws before the model
                        // is called.
                        var uid = e.Data[0].ToString();
                        var version = e.Data[1].ToString();
                        this.SimpleModel.RenameSqlFile(uid, version);
                        return;
                    }
                case "CHANGE_SQL_SCRIPT_ORDER":
                    {
                        var uid = e.Data[0].ToString();
                        var file = (ScriptFileInfo)e.Data[1];
                        // The order change comes first and RebuildUID follows with null for its
                        // second argument, so identifiers are rebuilt after the file's new
                        // position is set.
                        this.SimpleModel.ChangeSqlFileOrder(uid, file);
                        this.SimpleModel.RebuildUID(file, null);
                        return;
                    }
                case "DELETE_DATA":
                    {
                        // Deletion runs synchronously on the UI thread, and the view is not
                        // reloaded here.
                        var list = (List<SvodUpdateFileInfo>)e.Data[0];
                        this.SimpleModel.DeleteData(list);
                        return;
                    }
                case "SAVE_CHANGES":
                    {
                        // The flag from the view is passed straight to SaveChanges.
                        var metaXmlNeedUpdate = (bool)e.Data[0];
                        var message = "Сохранение изменений";
                        var backgroundHandlerWithResult = new BackgroundHandlerInViewContextBuilder(
                           (IBackgroundHandler bghandler, out object result, object[] arguments) =>
                           {
                               result = null;
                               this.SimpleModel.SaveChanges(metaXmlNeedUpdate);
                               return true;
                           });
                        var backgroundHandlerWithOnCompleted = backgroundHandlerWithResult.OnCompleted(new OnCompletedCommand((object s1, CompleteState e1) =>
                        {
                            this.View.AfterSave();
                            // After a save the view reloads from SvodUpdateData rather than from
                            // m_update.
                            this.View.LoadUpdateData(this.SimpleModel.SvodUpdateData);
                        }));
                        // OnFailed is chained after OnCompleted, and an exception from SaveChanges
                        // shows the retry message.
                        var backgroundHandlerWithOnFailed = backgroundHandlerWithOnCompleted.OnFailed(new OnFailedCommand((object s2, Exception e2) =>
                        {
                            this.View.ShowDialog("Не удалось выложить обновление, возможно сервер занят, повторите попытку позже");
                        }));
                        // The last builder in the chain is passed, so both the completion and the
                        // failure handlers are attached.
                        BeginBackgroundCommand(message, backgroundHandlerWithOnFailed); 
                        return;
                    }
                default:
                    {
                        // Events not handled here go to the base handler, keeping the inherited UI
                        // calls working.
                        base.DefaultViewUICallHandler(sender, e);
                        return;
                    }
            }

        }

        #endregion

        #region Приватные методы

        /// <summary>
        /// Releases the model's block and then unsubscribes itself, so a second Closing event does
        /// not release it again.
        /// </summary>
        private void DeleteBlock(object sender, OutcomeClosingEventArgs e)
        {
            this.SimpleModel.DeleteBlock();
            Closing -= this.DeleteBlock;
        }

        /// <summary>
        /// Background worker for GET_DATA_FROM_SERVER. User options are loaded before the update is
        /// fetched, and the result stays null while the method returns true.
        /// </summary>
        private bool GetDataFromServer(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            result = null;
            // Options are reloaded first so that GetUpdateData works with the user's current
            // settings.
            SimpleModel.LoadUserOptions();
            m_update = this.SimpleModel.GetUpdateData();
            return true;
        }

        #endregion

    }
}
