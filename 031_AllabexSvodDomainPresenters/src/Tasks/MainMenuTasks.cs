/*
 * Holds main menu commands, each bound to a task id and caption through the Task attribute. Most
 * of them loop over the passed data sources and open one presenter window per source with
 * DomainProvider.ResolvePresenter followed by BeginOpen. Two commands change data: clearing the
 * caches and deleting the stored client update. Both ask for yes or no confirmation first, run
 * their work in a background handler, and send any exception to SaveAndShowSvodError. The rest
 * start external processes or open monitors and settings windows.
 */
using System;
using System.Diagnostics;
using System.Linq;

using ICSharpCode.SharpZipLib.Zip;

using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.EOD.Skif;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Planner;
using Allabex.Svod.DomainPresenters.Presenters.RPN;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.EOD.Skif;
using Allabex.Svod.Views.UI.Options;
using Allabex.Svod.Views.UI.Planner;
using Allabex.Svod.Views.UI.RPN;

using SvodMonitorPresenter = Allabex.Svod.DomainPresenters.Presenters.Admin.SvodMonitorPresenter;
using NavigatorTasks = Allabex.Svod.DomainPresenters.Tasks.NavigatorTasks;
using SvodDBFilesTransferPresenter = Allabex.Svod.DomainPresenters.Presenters.Admin.SvodDBFilesTransferPresenter;
using SvodOptionsPresenter = Allabex.Svod.DomainPresenters.Presenters.Options.SvodOptionsPresenter;
using Allabex.Svod.DomainPresenters.Presenters;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public static class MainMenuTasks
    {
        [Task("ClearSvodCache", "Очистка кэша")]
        public static void ClearSvodCache()
        {
            // Clearing runs only after an explicit Yes, and choosing No leaves both caches
            // untouched.
            if (ChooseBox.Show("Вы действительно хотите очистить кэш?", "Внимание", ChooseBoxButtons.YesNo,
                               ChooseIcons.Question,
                               ChooseBoxDefaultButton.Button1) == ChooseBoxDialogResult.Yes)
            {
                IBackgroundHandler backgroundHandler = BghBuilder.FromBackgroundCommand(
                    (BackgroundCommand) delegate (IBackgroundHandler bgHandler, out object result, object[] parameters)
                    {
                        // The internal cache is cleared before the current user's external data
                        // source cache. An exception from the first call skips the second and goes
                        // to OnFailed.
                        Tasks.ClearSvodCacheInternal();
                        SvodApplication.CurrentUser.ClearExternalDataSourceCache();

                        result = null;
                        return true;
                    }, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.ViewContext)
                    .OnFailed((OnFailedCommand)delegate (object s, Exception e)
                    {
                        DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при очистке кэша", e);
                    })
                    .Build(
                        new ViewContext() { BGHandlerType = BGHandlerTypes.ViewContext },
                        new BackgroundHandlerKey(Guid.NewGuid().ToString()));

                // No OnCompleted handler is attached, so a successful clear gives no message. The
                // operation runs only when the handler reports it is ready.
                if (backgroundHandler.IsReady)
                    backgroundHandler.ExecuteOperation("Очистка кэша...");
            }
        }

        [Task("OpenSvodWebMonitor", "Монитор состояния Свода-Веб")]
        public static void OpenSvodWebMonitor()
        {
            DomainProvider.ResolvePresenter<SvodWebPerfomanceMonitorPresenter>()
                .BeginOpen();
        }

        /// <summary>
        /// Opens the pool users dictionary once per data source, each time under a new root
        /// navigation node captioned with the given title.
        /// </summary>
        [Task("DictionaryPoolUsers", "Пул соединений пользователя")]
        public static void DictionaryPoolUsers(Core.Data.DataSource[] dataSources,
                                               ISimplePresenter presenter, string title)
        {
            foreach (var dataSource in dataSources)
            {
                // A fresh node is created inside the loop so each opened list gets its own root
                // instead of sharing one.
                INode<INavigationItem> poolUserRootNode = NodeTree<INavigationItem>.Provider.NewNode();
                poolUserRootNode.Data =
                    new NavigationItem()
                    {
                        Name = title
                    };

                NavigatorTasks.OpenBaseDictionaryList(dataSource, presenter, "ID_DICTIONARY_POOL_USERS", poolUserRootNode);
            }
        }

        /// <summary>
        /// Opens one settings window per data source, each in its own draggable frame.
        /// </summary>
        [Task("Settings2", "Настройки")]
        public static void Settings2(Core.Data.DataSource[] dataSources)
        {
            foreach (var dataSource in dataSources)
            {
                // The context is created per iteration because each presenter takes its own frame.
                ViewContext ctx = new FrameContext(FrameType.Draggable);

                // The identifier carries the current user's link for this particular data source,
                // so each window shows that source's user settings.
                DomainProvider.ResolvePresenter<SvodOptionsPresenter>(dataSource,
                                                                       "SETTINGS",
                                                                       new SvodOptionsIdentifier
                                                                       {
                                                                           UserLink = SvodApplication.CurrentUser.GetUserLink(dataSource)
                                                                       },
                                                                       ctx)
                    .BeginOpen();
            }
        }

        [Task("OpenNotepad", "Блокнот")]
        public static void OpenNotepad(Core.Data.DataSource[] dataSources)
        {
            // The program is started once, whatever data sources are passed.
            ProcessStartInfo psi = new ProcessStartInfo("notepad.exe");
            Process.Start(psi);
        }

        [Task("OpenEntityManager", "Схемы сущностей")]
        public static void OpenEntityManager(Core.Data.DataSource[] dataSources)
        {
            foreach (var dataSource in dataSources)
            {
                DomainProvider.ResolvePresenter<SvodEntityManagerPresenter>(dataSource)
                    .BeginOpen();
            }
        }

        [Task("OpenSkifExport", "Экспорт отчетов из Скифа")]
        public static void OpenSkifExport(Core.Data.DataSource[] dataSources)
        {
            foreach (var dataSource in dataSources)
            {
                DomainProvider.ResolvePresenter<SkifExportPresenter>(dataSource)
                    .BeginOpen();
            }
        }

        [Task("SetUserDetails", "Реквизиты пользователя")]
        public static void SetUserDetails(Core.Data.DataSource[] dataSources)
        {
            foreach (var dataSource in dataSources)
            {
                UserPresenter2.SetUserDetails(dataSource);
            }
        }

        [Task("OpenSvodMonitor", "Системный монитор")]
        public static void OpenSvodMonitor(Core.Data.DataSource[] dataSources)
        {
            foreach (var dataSource in dataSources)
            {
                // The monitor opens in view-only mode inside a modal divided frame with a fixed
                // caption and the sysinfo icon.
                DomainProvider.ResolvePresenter<SvodMonitorPresenter>(dataSource,
                                                                       new BaseDictionaryIdentifier { OpenMode = BaseDictionaryOpenMode.ViewOnly },
                                                                       new FrameContext(Core.Views.Abstract.Frame.FrameType.ModalFormDivide) { FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Text = "Системный монитор", Icon = ResourceProvider.LoadIconFromImage("sysinfo")} })
                    .BeginOpen();
            }
        }

        [Task("DownloadAmmy", "Загрузить AmmyAdmin")]
        public static void DownloadAmmyAdmin()
        {
            // Hands a fixed web address to Process.Start to open the download page.
            Process.Start("http://www.ammyy.com/ru/downloads.html");
        }

        /// <summary>
        /// After confirmation, deletes the stored client update files from the database of every
        /// data source in one background command.
        /// </summary>
        [Task("DeleteUpdate", "Удалить обновление из БД")]
        public static void DeleteUpdate(Core.Data.DataSource[] dataSources, ISimplePresenter presenter)
        {
            if (ChooseBox.Show("Удалить файлы клиента из БД?", "Внимание", ChooseBoxButtons.YesNo,
                               ChooseIcons.Question,
                               ChooseBoxDefaultButton.Button1) == ChooseBoxDialogResult.Yes)
            {
                // The batch empties the appupdate_appfiles table first and then appupdate_app,
                // with no filter, so all stored update rows go.
                string query = @"delete from dbo.appupdate_appfiles;
delete from dbo.appupdate_app;";

                presenter.BeginBackgroundCommand("Удаление обновлений",
                    BghInViewContextBuilder.FromBackgroundCommand(
                        (BackgroundCommand)delegate (IBackgroundHandler bgHandler, out object result, object[] arguments)
                        {
                            result = null;

                            // Sources are processed in order inside one delegate. If ExecuteQuery
                            // throws for one source, the loop exits, later sources are not
                            // touched, and OnFailed shows the error.
                            foreach (var dataSource in dataSources)
                            {
                                LoadDataModel2.ExecuteQuery(bgHandler, query, query, new LoadDataContext2(dataSource, false));
                            }

                            return true;
                        })
                        .OnCompleted((OnCompletedCommand) delegate (object s, CompleteState e) { ChooseBox.Show("Файлы клиента успешно удалены", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning); })
                        .OnFailed((OnFailedCommand)delegate(object s, Exception e)
                                                       {
                                                           // The exception message itself is used as the error
                                                           // caption.
                                                           DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
                                                       })
                    );
            }
        }

        [Task("Svod.FilesTransfer")]
        public static void FilesTransfer(Core.Data.DataSource[] dataSources)
        {
            foreach (var dataSource in dataSources)
            {
                DomainProvider.ResolvePresenter<SvodDBFilesTransferPresenter>(dataSource).BeginOpen();
            }
        }

        [Task("Svod.ShowNotCreatedReports", "Просмотр несозданных отчетов")]
        public static void ShowNotCreatedReports(Core.Data.DataSource[] dataSources)
        {
            foreach (var dataSource in dataSources)
            {
                // Each source gets its own modal divided frame captioned with the document icon
                // before its presenter opens.
                ViewContext ctx = new FrameContext(Core.Views.Abstract.Frame.FrameType.ModalFormDivide)
                {
                    FrameInfo =
                        new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                        {Text = "Задачи", Icon = ResourceProvider.LoadIconFromImage("document")}
                };
                DomainProvider.ResolvePresenter<NotCreatedReportsShowPresenter>(dataSource, ctx)
                    .BeginOpen();
            }
        }

        [Task("Svod.SURTest")]
        public static void SURTest(Core.Data.DataSource[] dataSources)
        {
            foreach (var dataSource in dataSources)
            {
                // Opens the test presenter once per data source with default context.
                DomainProvider.ResolvePresenter<SURTestPresenter>(dataSource).BeginOpen();
            }
        }
    }
}
