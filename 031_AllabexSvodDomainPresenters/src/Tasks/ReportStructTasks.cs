/*
 * Task entry points, bound by the Task attribute keys, that open the report structure editor and
 * its Excel-based creation view, open the check sums views for one form, open the attached files
 * and default EOD formats dictionaries, and push form structures or check sums to other databases.
 * The open and copy tasks share one pattern: a background command fills FormInfo.FormCode from the
 * form dictionary when it is empty, and the completion callback opens a presenter only if a code
 * was found. The sync tasks export SQL scripts into the temp directory and run each one against
 * every data source whose Id differs from the presenter's. Protocol text returned by those runs is
 * gathered in a captured local string and shown as HTML when the operation finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels;
using System.Linq;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Data;
using System.Data;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using System.IO;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.ApplicationUpdateEx.DomainModels;
using Allabex.ApplicationUpdateEx.DomainObjects;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;

namespace Allabex.Svod.DomainPresenters.Tasks {
	/// <summary>
	/// Задачи для работы со структурой формы
	/// </summary>
	public static class ReportStructTasks
	{
        /// <summary>
        /// Message that OpenReportStruct and CopyReportStruct show when FormInfo.IsPackageAccess is
        /// false; after showing it, the task returns before any background handler is built.
        /// </summary>
        public const string PACKAGE_NOT_SUPPORTED = "В текущем варианте лицензирования ограничена работа с данной формой.";

		/// <summary>
		/// Opens the structure editor for an existing form. The data source is optional. When it is
		/// null, both the dictionary lookup and the presenter fall back to the current user's
		/// OriginalDataSource, so the form code and the opened form come from the same source.
		/// </summary>
		[Task("Svod.OpenReportStruct")]
        public static void OpenReportStruct(FormInfo formInfo, DataSource dataSource = null)
        {
            // A null form is ignored: there is no message and no background operation.
            if (formInfo == null)
                return;

            // The license check runs on the calling thread before the handler is built, so a
            // denied form never causes a dictionary query.
            if (!formInfo.IsPackageAccess)
            {
                // Warning box with a single Ok button; the task ends once it is shown.
                ChooseBox.Show(PACKAGE_NOT_SUPPORTED, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            // The command only resolves the form code. The editor is opened later in OnCompleted,
            // which reads the FormCode that the command wrote into the same formInfo object. Each
            // call builds its own handler under a fresh GUID key, with the
            // OnlyOneOperationInBackground type.
            IBackgroundHandler bgh1 = BghBuilder
                .FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        // There is no result object; the command's only output is its side effect
                        // on formInfo.FormCode.
                        result = null;
                        // A code already on formInfo skips the query. For example, a FormInfo
                        // whose FormCode is "F1" goes straight to opening a frame titled "F1".
                        if (string.IsNullOrEmpty(formInfo.FormCode))
                        {
                            // Only the first row returned for the link is used. An empty table
                            // makes FirstOrDefault return null.
                            DataRow dr = LoadDataModel2.GetDictForms(bgHandler, formInfo.FormLink, new LoadDataContext2(dataSource ?? SvodApplication.CurrentUser.OriginalDataSource, false)).Rows.Cast<DataRow>().FirstOrDefault();
                            // If no row is found, the failure is only logged and FormCode stays
                            // empty. A DBNull FORM_CODE also yields an empty string through
                            // ToString. In both cases OnCompleted later opens nothing.
                            if (dr != null)
                                formInfo.FormCode = dr["FORM_CODE"].ToString();
                            else
                                ErrorHelper.LogError(string.Format("Ошибка при чтении формы [link]={0}", formInfo.FormLink));
                        }

                        // The command returns true even when the lookup failed, so a missing form
                        // never reaches OnFailed.
                        return true;
                    }, new object[] { Guid.NewGuid() }
                )
                .BGHandlerType(BGHandlerTypes.OnlyOneOperationInBackground)
                .OnCompleted((object s2, CompleteState e2) =>
                {
                    // This empty-code guard is what turns a failed lookup into a silent no-op
                    // rather than an editor frame with a blank title.
                    if (!string.IsNullOrEmpty(formInfo.FormCode))
                    {
                        // The background frame is titled with the form code alone.
                        FrameContext frameTableContext2 = new FrameContext(
                            FrameType.Background)
                        {
                            FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                            {
                                Text = formInfo.FormCode
                            }
                        };
                        // The presenter is resolved for the form's own link on the same data
                        // source that was used for the lookup, and BeginOpen then starts opening
                        // it.
                        DomainProvider.ResolvePresenter<ReportStructPresenter>(dataSource ?? SvodApplication.CurrentUser.OriginalDataSource,
                                                                                                        new ReportStructIdentifier()
                                                                                                        {
                                                                                                            Link = formInfo.FormLink
                                                                                                        },
                                                                                                        frameTableContext2)
                                                                                .BeginOpen();
                    }
                })
                .OnFailed((object s3, Exception e3) => {
                    // Exceptions thrown by the command arrive here, and their own message becomes
                    // the text that is saved and shown.
                    Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
                    return;
                })
                .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));

            // The lookup and the opening start only when the built handler reports IsReady;
            // otherwise the task returns having done nothing. "Открытие формы" is the operation
            // caption.
            if (bgh1.IsReady)
                bgh1.ExecuteOperation("Открытие формы");
        }

        /// <summary>
        /// Opens an empty structure editor titled "Новая форма" with no background step. The
        /// identifier takes its link from SvodConstants.GetFakeLink instead of an existing form
        /// link, and the current user's OriginalDataSource is the only source used.
        /// </summary>
        [Task("Svod.NewReportStruct")]
        public static void NewReportStruct()
        {
            FrameContext frameTableContext = new FrameContext(
                FrameType.Background)
            {
                FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                {
                    Text = "Новая форма"
                }
            };
            DomainProvider.ResolvePresenter<ReportStructPresenter>(SvodApplication.CurrentUser.OriginalDataSource,
                                                                   new ReportStructIdentifier()
                                                                   {
                                                                       Link = SvodConstants.GetFakeLink()
                                                                   },
                                                                   frameTableContext)
                          .BeginOpen();
        }

        /// <summary>
        /// Same flow as NewReportStruct, except that it resolves
        /// ReportStructExcelCreationPresenter, so the new form goes through the Excel creation
        /// presenter instead of the plain editor.
        /// </summary>
        [Task("Svod.NewReportStructByExcel")]
        public static void NewReportStructByExcel()
        {
            FrameContext frameTableContext = new FrameContext(
                FrameType.Background)
            {
                FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                {
                    Text = "Новая форма"
                }
            };
            DomainProvider.ResolvePresenter<ReportStructExcelCreationPresenter>(SvodApplication.CurrentUser.OriginalDataSource,
                                                                   new ReportStructIdentifier()
                                                                   {
                                                                       Link = SvodConstants.GetFakeLink()
                                                                   },
                                                                   frameTableContext)
                          .BeginOpen();
        }

        /// <summary>
        /// Opens an editor for a copy of a form after the same code lookup as OpenReportStruct.
        /// There is no data source parameter here, so both the lookup and the presenter always use
        /// the current user's OriginalDataSource.
        /// </summary>
        [Task("Svod.CopyReportStruct")]
        public static void CopyReportStruct(FormInfo formInfo)
        {
            // A null form is ignored, as in OpenReportStruct.
            if (formInfo == null)
                return;

            // Copying is subject to the same IsPackageAccess check and message as opening.
            if (!formInfo.IsPackageAccess)
            {
                ChooseBox.Show(PACKAGE_NOT_SUPPORTED, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            // The code lookup is identical to OpenReportStruct's. Here the code found feeds the
            // copy's frame title.
            IBackgroundHandler bgh1 = BghBuilder
                .FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        if (string.IsNullOrEmpty(formInfo.FormCode))
                        {
                            // The lookup always runs against the current user's
                            // OriginalDataSource.
                            DataRow dr = LoadDataModel2.GetDictForms(bgHandler, formInfo.FormLink, new LoadDataContext2(SvodApplication.CurrentUser.OriginalDataSource, false)).Rows.Cast<DataRow>().FirstOrDefault();
                            if (dr != null)
                                formInfo.FormCode = dr["FORM_CODE"].ToString();
                            else
                                ErrorHelper.LogError(string.Format("Ошибка при чтении формы [link]={0}", formInfo.FormLink));
                        }

                        // A lookup failure is only logged; the empty FormCode then stops
                        // OnCompleted from opening the copy.
                        return true;
                    }, new object[] { Guid.NewGuid() }
                )
                .BGHandlerType(BGHandlerTypes.OnlyOneOperationInBackground)
                .OnCompleted((object s2, CompleteState e2) =>
                {
                    if (!string.IsNullOrEmpty(formInfo.FormCode))
                    {
                        // For example, a source code of "F1" gives a frame titled "F1 (копия)".
                        FrameContext frameTableContext2 = new FrameContext(
                              FrameType.Background)
                        {
                            FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                            {
                                Text = formInfo.FormCode + " (копия)"
                            }
                        };

                        // The identifier carries a new link from GetFakeLink in Link and the
                        // source form's link in LinkCopyFrom; the source link is never passed as
                        // Link.
                        DomainProvider.ResolvePresenter<ReportStructPresenter>(
                                                                    SvodApplication.CurrentUser.OriginalDataSource,
                                                                    new ReportStructIdentifier()
                                                                    {
                                                                        Link = SvodConstants.GetFakeLink(),
                                                                        LinkCopyFrom = formInfo.FormLink,
                                                                    },
                                                                    frameTableContext2)
                                                                .BeginOpen();
                    }
                })
                .OnFailed((object s3, Exception e3) => {
                    Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
                    return;
                })
                .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));

            if (bgh1.IsReady)
                bgh1.ExecuteOperation("Копирование формы");
        }

        /// <summary>
        /// Opens the check sums presenter in CHECK_SUMS_DOCUMENT_INSIDE mode for one form, after
        /// the same FormCode lookup on the current user's OriginalDataSource. The code is used both
        /// in the frame title and as the identifier's Name.
        /// </summary>
        [Task("Svod.OpenReportStructVDKS")]
        public static void OpenReportStructVDKS(FormInfo formInfo)
        {
            // A null form is ignored.
            if (formInfo == null)
                return;

            IBackgroundHandler bgh1 = BghBuilder
                .FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        if (string.IsNullOrEmpty(formInfo.FormCode))
                        {
                            DataRow dr = LoadDataModel2.GetDictForms(bgHandler, formInfo.FormLink, new LoadDataContext2(SvodApplication.CurrentUser.OriginalDataSource, false)).Rows.Cast<DataRow>().FirstOrDefault();
                            if (dr != null)
                                formInfo.FormCode = dr["FORM_CODE"].ToString();
                            else
                                ErrorHelper.LogError(string.Format("Ошибка при чтении формы [link]={0}", formInfo.FormLink));
                        }

                        // The command succeeds whether or not a code was found; OnCompleted
                        // decides whether anything opens.
                        return true;
                    }, new object[] { Guid.NewGuid() }
                )
                .BGHandlerType(BGHandlerTypes.OnlyOneOperationInBackground)
                .OnCompleted((object s2, CompleteState e2) =>
                {
                    if (!string.IsNullOrEmpty(formInfo.FormCode))
                    {
                        // For example, code "F1" gives the title "Внутридокументные КС (форма
                        // F1)".
                        FrameContext frameTableContext2 = new FrameContext(
                                FrameType.Background)
                        {
                            FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                            {
                                Text = string.Format("Внутридокументные КС (форма {0})", formInfo.FormCode)
                            }
                        };

                        // The form link goes into FormLink, whereas OpenMDKS puts it into
                        // FormLinkMDKS.
                        CheckSumsIdentifier instance = new CheckSumsIdentifier() { FormLink = formInfo.FormLink, Name = formInfo.FormCode };

                        DomainProvider.ResolvePresenter<CheckSumsPresenter>(SvodApplication.CurrentUser.OriginalDataSource,
                                                                                                        "CHECK_SUMS_DOCUMENT_INSIDE",
                                                                                                        instance,
                                                                                                        frameTableContext2)
                                                                                .BeginOpen();
                    }
                })
                .OnFailed((object s3, Exception e3) => {
                    Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
                    return;
                })
                .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));

            if (bgh1.IsReady)
                bgh1.ExecuteOperation("Открытие формы");
        }

        /// <summary>
        /// Opens the check sums presenter in CHECK_SUMS_BETWEEN_DOCUMENT mode, narrowed to one form
        /// when formInfo is given.
        /// </summary>
        [Task("Svod.OpenMDKS")]
        public static void OpenMDKS(FormInfo formInfo)
        {
            // With no form, the view opens at once without a background lookup. It is named
            // "Междокументные КС", carries no form link, and gets a null frame context.
            if (formInfo == null)
            {
                DomainProvider.ResolvePresenter<CheckSumsPresenter>(SvodApplication.CurrentUser.OriginalDataSource,
                    "CHECK_SUMS_BETWEEN_DOCUMENT",
                    new CheckSumsIdentifier() { Name = "Междокументные КС" }, null).BeginOpen();
                // Returning here keeps the background path, which dereferences formInfo, from
                // running with null.
                return;
            }

            // For a given form, the same lookup and completion pattern as OpenReportStructVDKS is
            // used.
            IBackgroundHandler bgh1 = BghBuilder
                .FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        if (string.IsNullOrEmpty(formInfo.FormCode))
                        {
                            DataRow dr = LoadDataModel2.GetDictForms(bgHandler, formInfo.FormLink, new LoadDataContext2(SvodApplication.CurrentUser.OriginalDataSource, false)).Rows.Cast<DataRow>().FirstOrDefault();
                            if (dr != null)
                                formInfo.FormCode = dr["FORM_CODE"].ToString();
                            else
                                ErrorHelper.LogError(string.Format("Ошибка при чтении формы [link]={0}", formInfo.FormLink));
                        }

                        return true;
                    }, new object[] { Guid.NewGuid() }
                )
                .BGHandlerType(BGHandlerTypes.OnlyOneOperationInBackground)
                .OnCompleted((object s2, CompleteState e2) =>
                {
                    if (!string.IsNullOrEmpty(formInfo.FormCode))
                    {
                        // For example, code "F1" gives the title "Междокументные КС (форма F1)".
                        FrameContext frameTableContext2 = new FrameContext(
                                FrameType.Background)
                        {
                            FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                            {
                                Text = string.Format("Междокументные КС (форма {0})", formInfo.FormCode)
                            }
                        };
                        // The link is set on FormLinkMDKS rather than on FormLink, which is where
                        // OpenReportStructVDKS puts it.
                        CheckSumsIdentifier instance = new CheckSumsIdentifier() { FormLinkMDKS = formInfo.FormLink, Name = formInfo.FormCode };

                        DomainProvider.ResolvePresenter<CheckSumsPresenter>(SvodApplication.CurrentUser.OriginalDataSource,
                                                                                                        "CHECK_SUMS_BETWEEN_DOCUMENT",
                                                                                                        instance,
                                                                                                        frameTableContext2)
                                                                                .BeginOpen();
                    }
                })
                .OnFailed((object s3, Exception e3) => {
                    Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
                    return;
                })
                .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));

            if (bgh1.IsReady)
                bgh1.ExecuteOperation("Открытие формы");
        }


        /// <summary>
        /// Opens the FORM_FILES dictionary through FormFilesPresenter in a personal window,
        /// restricted by ObjectLinks to one form. It runs synchronously with no code lookup, and
        /// formInfo must not be null because its FormLink is read directly.
        /// </summary>
        [Task("Svod.OpenFormFiles")]
        public static void OpenFormFilesList(DataSource dataSource, FormInfo formInfo)
        {
            // The caller's data source is passed straight through, with no fallback to the current
            // user's source.
            DomainProvider.ResolvePresenter<FormFilesPresenter>(dataSource,
                                                                "FORM_FILES",
                                                                new BaseDictionaryIdentifier()
                                                                {
                                                                    ObjectLinks = new List<int>() { formInfo.FormLink }
                                                                },
                                                                new FrameContext(FrameType.PersonalWindow)
                                                                {
                                                                    FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                                                                    {
                                                                        Text = "Прикрепленные файлы",
                                                                        Icon = ResourceProvider.LoadIconFromImage("document")
                                                                    }
                                                                }).BeginOpen();
        }

        /// <summary>
        /// Same pattern as OpenFormFilesList, but it opens the FORM_EOD_DEFAULT_FORMATS dictionary
        /// through the generic BaseDictionaryPresenter. formInfo must not be null here either.
        /// </summary>
        [Task("Svod.OpenFormDefaultEODFormats")]
        public static void OpenFormDefaultEODFormats(DataSource dataSource, FormInfo formInfo)
        {
            DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(dataSource,
                                                                "FORM_EOD_DEFAULT_FORMATS",
                                                                new BaseDictionaryIdentifier()
                                                                {
                                                                    ObjectLinks = new List<int>() { formInfo.FormLink }
                                                                },
                                                                new FrameContext(FrameType.PersonalWindow)
                                                                {
                                                                    FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                                                                    {
                                                                        Text = "Форматы ЭОД",
                                                                        Icon = ResourceProvider.LoadIconFromImage("document")
                                                                    }
                                                                }).BeginOpen();
        }

        /// <summary>
        /// Задача экспорта форм во все остальные дкместы
        /// </summary>
        [Task("Svod.SyncForms")]
        public static void SyncForms(ISimplePresenter presenter,
                                    List<int> links,
                                    bool exportform,
                                    byte exportunidictmode,
                                    bool exportks,
                                    bool exporteod,
                                    bool closeform,
                                    bool periodform)
        {
            // This string is captured by both lambdas. The background command appends to it once
            // for each target database that returns a protocol, and OnCompleted reads the
            // accumulated text.
            string protocol = string.Empty;

            // The command runs through the presenter's own BeginBackgroundCommand with
            // "Синхронизация..." as its caption. Progress is routed to
            // BaseSvodPresenterUtils.OnProgress.
            presenter.BeginBackgroundCommand("Синхронизация...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                   {
                       // No result object is produced; the outputs are the imports themselves and
                       // the protocol text.
                       result = null;

                       // The map is created and filled inside the command, so the list of target
                       // databases is read when the sync actually runs.
                       SvodDataSourcesMap sourcesMap = new SvodDataSourcesMap();
                       sourcesMap.Fill(bghandler, null);

                       // The export writes SQL scripts into the system temp directory, with
                       // SaveToSomeFiles false and no archive. The byte mode argument is cast
                       // directly to ExportUniDictMode.
                       ReportFormExportIdentifier rfei = new ReportFormExportIdentifier()
                       {
                           PackToArchive = false,
                           ExportEOD = exporteod,
                           ExportUniDictMode = (ExportUniDictMode)exportunidictmode,
                           ExportForm = exportform,
                           ExportKS = exportks,
                           DataSourceType = DataSourceTypeEOD.SqlScript,
                           CloseForm = closeform,
                           DirectotyToSave = Path.GetTempPath(),
                           SaveToSqlScript = true,
                           Links = links,
                           SaveToSomeFiles = false,
                           ExportPeriod = periodform
                       };

                       // The export model is resolved on the presenter's data source, the source
                       // of the sync. Build is called on the same handler before Export2.
                       var report = SimpleModelProvider.ResolveModel<ReportFormExportModel>(presenter.DataSource, rfei);
                       report.Build(bghandler);

                       // Export2 is given the form links and returns the names of the files it
                       // wrote.
                       IEnumerable<string> files = report.Export2(bghandler, links);
                       foreach (var file in files)
                       {
                           // Every backslash is stripped from each name before it is combined with
                           // the temp directory, because Path.Combine returns a rooted second
                           // argument unchanged. For example, "\forms.sql" becomes "forms.sql"
                           // inside the temp path, and "a\b.sql" becomes "ab.sql".
                           string scriptPath = Path.Combine(rfei.DirectotyToSave, file.Replace("\\", string.Empty));
                           // A name with no matching file is skipped without any error.
                           if (File.Exists(scriptPath))
                           {
                               //Синхронизация с остальными базами данных              
                               foreach (var db in sourcesMap.AllDataSources)
                               {
                                   // The source database is matched by Id and is never a target.
                                   if (db.Value.Id == presenter.DataSource.Id)
                                       continue;

                                   // A separate AppUpdateModel is resolved for each target data
                                   // source, so the script is executed through that target.
                                   var aum = SimpleModelProvider.ResolveModel<AppUpdateModel>(db.Value);

                                   // The progress state names the server and database of the
                                   // current target.
                                   ModelUtils.ShowBgState(bghandler, 0, string.Format("Импорт в БД {0}.{1}", db.Value.Connection.Server, db.Value.Connection.DataBase));

                                   // The script is read again for each target with
                                   // Encoding.Default.
                                   string scriptText = File.ReadAllText(scriptPath, Encoding.Default);
                                   // Before each target import, a copy of the script text is saved
                                   // into the source database through SaveDataModel.SaveException,
                                   // under the label given here.
                                   SaveDataModel.SaveException(bghandler, presenter.DataSource, "Скрипт синхронизации контрольных соотношений", scriptText);
                                   // Each target receives the same name, path and description.
                                   // Date and Executed take the current time, DontSaveHistory is
                                   // set, and MinDbVersion is "1".
                                   object resultScript = aum.ExecuteScript2(new SqlScript()
                                                                                    {
                                                                                        Text = scriptText,
                                                                                        Name = (new FileInfo(scriptPath)).Name,
                                                                                        Date = DateTime.Now,
                                                                                        FullName = scriptPath,
                                                                                        Description = "Ручная синхронизация структур формы между разделенными базами данных",
                                                                                        Author = presenter.DataSource.Connection.UserName,
                                                                                        Executed = DateTime.Now,
                                                                                        DontSaveHistory = true,
                                                                                        MinDbVersion = "1"
                                                                                    }, null, 0);

                                   //Протоколируем
                                   if (resultScript is Dictionary<string, object> && ((Dictionary<string, object>)resultScript).ContainsKey("Protocol"))
                                   {
                                       // Only a Dictionary result with a "Protocol" key is logged.
                                       // Each entry starts with a bold heading and two line
                                       // breaks; for example, server S and base B give "Протокол
                                       // импорта в БД S.B".
                                       protocol += string.Format("<b>Протокол импорта в БД {0}.{1}</b><br><br>", db.Value.Connection.Server, db.Value.Connection.DataBase);
                                       protocol += ((Dictionary<string, object>)resultScript)["Protocol"].ToString();
                                   }

                               }
                           }
                       }

                       // Once the scripts have run, templates are synced for each form link from
                       // the source to every other data source. This step runs even when no export
                       // file was found.
                       foreach (int link in links)
                       {
                           // The target list is rebuilt for each link from the map, again leaving
                           // out the presenter's own data source by Id.
                           ReportStructModel.TrySyncTemplates(bghandler, link, presenter.DataSource, sourcesMap.AllDataSources.Values.Where(d => d.Id != presenter.DataSource.Id).ToList());
                       }

                       // The command returns true however many targets were imported or returned a
                       // protocol.
                       return true;
                   })
                   .OnProgress(BaseSvodPresenterUtils.OnProgress)
                   .OnCompleted((s2, e2) =>
                   {
                       //Покажем протокол
                       if (e2 == CompleteState.Success && !string.IsNullOrEmpty(protocol) && presenter.View is Allabex.Svod.Views.UI.Abstract.IBaseSvodView)
                       {
                           ((Allabex.Svod.Views.UI.Abstract.IBaseSvodView)presenter.View).ShowHtmlProtocol(protocol);
                       }
                   })
                   .OnFailed((s3, e3) =>
                   {
                       // The shown text is fixed for every failure, and the exception is passed
                       // along with it.
                       DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при синхронизации форм", e3);
                   }));

        }

        /// <summary>
        /// Задача экспорта контрольных соотношений во все остальные дкместы
        /// </summary>
        [Task("Svod.SyncChecksums")]
        public static void SyncChecksums(ISimplePresenter presenter,
                                    List<int> grouplinks,
                                    List<int> rulelinks,
                                    List<int> formLinks,
                                    bool delsystemrules,
                                    bool deluserrules,
                                    bool exportonlytitle,
                                    byte checksumsexportmode)
        {
            // A captured protocol accumulator, used exactly as in SyncForms.
            string protocol = string.Empty;

            // Same background pattern as SyncForms: the caption, progress routing, protocol
            // display and error handling match, and only the export model and its parameters
            // differ.
            presenter.BeginBackgroundCommand("Синхронизация...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
            {
                result = null;

                // The map of target databases is filled when the command runs.
                SvodDataSourcesMap sourcesMap = new SvodDataSourcesMap();
                sourcesMap.Fill(bghandler, null);

                // The byte mode goes to the constructor, but ExportMode is then set from
                // formLinks: forms when formLinks has any element, and groups otherwise, including
                // when it is null. grouplinks go into Links and rulelinks into RuleLinks.
                CheckSumsExportIdentifier rfei = new CheckSumsExportIdentifier((CheckSumsExportMode)checksumsexportmode)
                {
                    PackToArchive = false,
                    DataSourceType = DataSourceTypeEOD.SqlScript,
                    DirectotyToSave = Path.GetTempPath(),
                    SaveToSqlScript = true,
                    SaveToSomeFiles = false,
                    Links = grouplinks,
                    FormLinks = formLinks,
                    RuleLinks = rulelinks,
                    DelSystemRules = delsystemrules,
                    DelUserRules = deluserrules,
                    ExportOnlyTitle = exportonlytitle,
                    ExportMode = formLinks != null && formLinks.Any() ? CheckSumsExportMode.forms : CheckSumsExportMode.groups
                };
                // The check sums export model is resolved on the presenter's data source and built
                // before it exports.
                var report = SimpleModelProvider.ResolveModel<CheckSumsExportModel>(presenter.DataSource, rfei);
                report.Build(bghandler);

                // Export2 receives rulelinks here, whereas SyncForms passes the form links.
                IEnumerable<string> files = report.Export2(bghandler, rulelinks);
                foreach (var file in files)
                {
                    // Names are stripped of backslashes and located in the temp directory, as in
                    // SyncForms; names with no file are skipped.
                    string scriptPath = Path.Combine(rfei.DirectotyToSave, file.Replace("\\", string.Empty));
                    if (File.Exists(scriptPath))
                    {
                        //Синхронизация с остальными базами данных              
                        foreach (var db in sourcesMap.AllDataSources)
                        {
                            // The source database is never imported into.
                            if (db.Value.Id == presenter.DataSource.Id)
                                continue;

                            // A separate AppUpdateModel is resolved for each target data source.
                            var aum = SimpleModelProvider.ResolveModel<AppUpdateModel>(db.Value);

                            ModelUtils.ShowBgState(bghandler, 0, string.Format("Импорт в БД {0}.{1}", db.Value.Connection.Server, db.Value.Connection.DataBase));

                            // The script is read again for each target with Encoding.Default.
                            string scriptText = File.ReadAllText(scriptPath, Encoding.Default);
                            // A copy of the script text is saved into the source database before
                            // each target import.
                            SaveDataModel.SaveException(bghandler, presenter.DataSource, "Скрипт синхронизации контрольных соотношений", scriptText);
                            // This script carries no MinDbVersion, unlike the form sync script.
                            // The other fields are filled the same way as in SyncForms.
                            object resultScript = aum.ExecuteScript2(new SqlScript()
                            {
                                Text = scriptText,
                                Name = (new FileInfo(scriptPath)).Name,
                                Date = DateTime.Now,
                                FullName = scriptPath,
                                Description = "Ручная синхронизация контрольных соотношений между разделенными базами данных",
                                Author = presenter.DataSource.Connection.UserName,
                                Executed = DateTime.Now,
                                DontSaveHistory = true
                            }, null, 0);

                            //Протоколируем
                            if (resultScript is Dictionary<string, object> && ((Dictionary<string, object>)resultScript).ContainsKey("Protocol"))
                            {
                                // Protocol entries use the same bold server.database heading as
                                // SyncForms.
                                protocol += string.Format("<b>Протокол импорта в БД {0}.{1}</b><br><br>", db.Value.Connection.Server, db.Value.Connection.DataBase);
                                protocol += ((Dictionary<string, object>)resultScript)["Protocol"].ToString();
                            }

                        }
                    }
                }
                // The command returns true with no template sync step; only the check sums scripts
                // are applied to the targets.
                return true;
            })
                   .OnProgress(BaseSvodPresenterUtils.OnProgress)
                   .OnCompleted((s2, e2) =>
                   {
                       //Покажем протокол
                       if (e2 == CompleteState.Success && !string.IsNullOrEmpty(protocol) && presenter.View is Allabex.Svod.Views.UI.Abstract.IBaseSvodView)
                       {
                           ((Allabex.Svod.Views.UI.Abstract.IBaseSvodView)presenter.View).ShowHtmlProtocol(protocol);
                       }
                   })
                   .OnFailed((s3, e3) =>
                   {
                       // All failures are reported under a single fixed message together with the
                       // exception.
                       DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при синхронизации контрольных соотношений", e3);
                   }));

        }
    }
}
