/*
 * Static task entry points, each tagged with a "Svod." Task name, that open user-administration
 * screens or act on the calling presenter. Most of them build an MDI FrameContext with a caption,
 * resolve a presenter through DomainProvider and call BeginOpen. OpenUser is the shared path for
 * opening, creating and copying users, templates and groups. It reads a login on a background
 * thread into a captured local, and its completion handler then opens UserPresenter2 with that
 * login as the caption. DeleteFromConnectionPool and ImportUsers run their work through the
 * caller's BeginBackgroundCommand and reload that presenter when the work succeeds.
 */
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using System;
using System.Collections.Generic;
using Allabex.Webservice.Lib.Client;
using SvodTasks = Allabex.Svod.DomainModels.Tasks.Tasks;
using Allabex.Core.DomainControllers.Abstract.Multithreading;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Holds no fields, so every task depends only on its arguments, the application context and
    /// configuration.
    /// </summary>
    public static class UserAdmTasks
    {
        #region Dictionary
        /// <summary>
        /// Opens the locks dictionary in an MDI frame; the string key selects which dictionary
        /// BaseDictionaryPresenter shows.
        /// </summary>
        [Task("Svod.OpenSvodLocks")]
        public static void OpenSvodLocks(DataSource dataSource)
        {
            var frameInfo = new FrameInfo
            {
                Text = "Просмотр блокировок"
            };
            var next2context = new FrameContext(Core.Views.Abstract.Frame.FrameType.MDI)
            { FrameInfo = frameInfo };
            // BeginOpen starts the open, so the task returns before the window is ready.
            DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(dataSource, "ID_SHOW_LOCKS", next2context).BeginOpen();
        }
        #endregion

        #region WorkingSchedule
        /// <summary>
        /// Opens the user working-schedule screen; unlike the dictionary task, the presenter type
        /// alone identifies the screen and no key is passed.
        /// </summary>
        [Task("Svod.OpenWorkingSchedule")]
        public static void OpenWorkingSchedule(DataSource dataSource)
        {
            var presenter = DomainProvider.ResolvePresenter<UserWorkingShedulePresenter>(
                    dataSource,
                    new FrameContext(Core.Views.Abstract.Frame.FrameType.MDI)
                    {
                        FrameInfo = new FrameInfo()
                        {
                            Text = "Расписание работы пользователей"
                        }
                    }
                );
            presenter.BeginOpen();
        }
        #endregion
        
        #region BatchCreateion
        /// <summary>
        /// Opens the batch user-creation screen with the same resolve-then-BeginOpen pattern as the
        /// schedule task.
        /// </summary>
        [Task("Svod.OpenBatchCreation")]
        public static void OpenBatchCreation(DataSource dataSource)
        {
            var presenter = DomainProvider.ResolvePresenter<UserBatchCreationPresenter>(
                    dataSource,
                    new FrameContext(Core.Views.Abstract.Frame.FrameType.MDI)
                    {
                        FrameInfo = new FrameInfo()
                        {
                            Text = "Пакетное создание пользователей"
                        }
                    }
                );
            presenter.BeginOpen();
        }
        #endregion

        #region UserAdm

        /// <summary>
        /// Opens an existing record when link is positive, or a new one when link is negative
        /// (optionally prefilled from copyLink), with newUserType picking the caption. Traces:
        /// link=15 loads user 15 and captions the window with its login; link=-1, copyLink=7 loads
        /// user 7, but the negative link then replaces the caption with the generic users caption;
        /// link=-1 with GROUP skips the load and uses the groups caption. With link=0 and no
        /// copyLink, nothing is loaded and login stays null, so no window opens.
        /// </summary>
        [Task("Svod.OpenUser")]
        public static void OpenUser(
            DataSource dataSource, 
            int link,
            int? copyLink = null,
            UserTypes? newUserType = null)
        {
            // Shared between the background delegate and the completion handler: it is both the
            // window caption and the switch that decides whether anything opens.
            string login = null;
            var bg = BghBuilder.FromBackgroundCommand(
                        delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                        {
                            result = null;
                            // The copy source takes precedence, so a copy reads the source user's
                            // row rather than the fake link of the new record.
                            var linkCopy = copyLink ?? link;
                            if (linkCopy > 0)
                            {
                                // Reads the first row of the user query on the background thread;
                                // if that row is null, the error is logged and login stays null,
                                // so the completion handler opens nothing.
                                var row = LoadDataModel2.GetUser(bgHandler, linkCopy, new LoadDataContext2(dataSource, false)).Rows[0];
                                if (row != null)
                                {
                                    login = row["login"].ToString();
                                }
                                else
                                {
                                    ErrorHelper.LogError(String.Format("Ошибка при открытии пользователя [link]={0}", linkCopy));
                                }
                            }
                            // A negative link means a new record, so any login read above is
                            // overwritten by a fixed caption chosen by type: template and
                            // template-view share one, groups get another, and everything else
                            // (including copies, which pass no type) gets the generic users
                            // caption.
                            if (link < 0)
                            {
                                login = "Пользователи";
                                if (newUserType == UserTypes.USERTEMPLATE || 
                                    newUserType == UserTypes.USERTEMPLATEVIEW)
                                {
                                    login = "Шаблоны создания пользователей";
                                }
                                else if (newUserType == UserTypes.GROUP)
                                {
                                    login = "Группы пользователей";
                                }
                            }
                            return true;
                        }, Guid.NewGuid()
                    )
                    .BGHandlerType(BGHandlerTypes.InBackgroundThread)
                    .OnCompleted(
                        (OnCompletedCommand)delegate
                        {
                            // Runs after the background step; an empty login means the load failed
                            // or nothing matched, so the task quietly does nothing.
                            if (!string.IsNullOrEmpty(login))
                            {
                                // Passes the original link, copy source and type through, so the
                                // presenter itself decides between edit, copy and create.
                                var userIdentifier = new UserIdentifier(){UserLink = link, CopyLink = copyLink, NewUserType = newUserType};
                                var frameContext = new FrameContext(Core.Views.Abstract.Frame.FrameType.MDI)
                                {
                                    FrameInfo = new FrameInfo
                                    {
                                        Text = login
                                    }
                                };

                                DomainProvider.ResolvePresenter<UserPresenter2>(dataSource, userIdentifier, frameContext).BeginOpen();
                            }
                        }
                    )
                    .OnFailed((s, e) => SvodTasks.SaveAndShowSvodError("Ошибка при открытии пользователя", e))
                    .Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            // The operation is started only when the built handler reports it is ready; otherwise
            // the call ends without opening anything.
            if (bg.IsReady)
            {
                bg.ExecuteOperation("Открытие пользователя");
            }
        }

        /// <summary>
        /// Creates a plain user: a fake link with no copy source, and USER as the type, so the
        /// generic users caption applies.
        /// </summary>
        [Task("Svod.CreateUser")]
        public static void CreateUser(DataSource dataSource)
        {
            OpenUser(dataSource, SvodConstants.GetFakeLink(), null, UserTypes.USER);
        }

        /// <summary>
        /// Copies only real (positive) links. No type is passed, so the new record gets the generic
        /// users caption and a null NewUserType.
        /// </summary>
        [Task("Svod.CopyUser")]
        public static void CopyUser(DataSource dataSource, int link)
        {
            if (link > 0)
            {
                OpenUser(dataSource, SvodConstants.GetFakeLink(), link);
            }
        }

        /// <summary>
        /// Opening a template goes through the same path as a user, so the window caption is the
        /// template's login column.
        /// </summary>
        [Task("Svod.OpenUserTemplate")]
        public static void OpenUserTemplate(DataSource dataSource, int link)
        {
            OpenUser(dataSource, link);
        }

        /// <summary>
        /// New template: fake link plus USERTEMPLATE, which selects the templates caption.
        /// </summary>
        [Task("Svod.CreateUserTemplate")]
        public static void CreateUserTemplate(DataSource dataSource)
        {
            OpenUser(dataSource, SvodConstants.GetFakeLink(), null, UserTypes.USERTEMPLATE);
        }

        /// <summary>
        /// Identical to CopyUser; the copy gets the generic users caption, not the templates one,
        /// because no type is passed.
        /// </summary>
        [Task("Svod.CopyUserTemplate")]
        public static void CopyUserTemplate(DataSource dataSource, int link)
        {
            if (link > 0)
            {
                OpenUser(dataSource, SvodConstants.GetFakeLink(), link);
            }
        }

        /// <summary>
        /// Groups are loaded through the same user query, so the caption comes from the group's
        /// login column.
        /// </summary>
        [Task("Svod.OpenGroup")]
        public static void OpenGroup(DataSource dataSource, int link)
        {
            OpenUser(dataSource, link);
        }

        /// <summary>
        /// New group: fake link plus GROUP, which selects the groups caption.
        /// </summary>
        [Task("Svod.CreateGroup")]
        public static void CreateGroup(DataSource dataSource)
        {
            OpenUser(dataSource, SvodConstants.GetFakeLink(), null, UserTypes.GROUP);
        }

        /// <summary>
        /// Identical to CopyUser; the copy's NewUserType stays null.
        /// </summary>
        [Task("Svod.CopyGroup")]
        public static void CopyGroup(DataSource dataSource, int link)
        {
            if (link > 0)
            {
                OpenUser(dataSource, SvodConstants.GetFakeLink(), link);
            }
        }

        /// <summary>
        /// Ends user sessions for the checked rows of a dictionary view. The task parameter FIELD
        /// names the column that holds the login; without it, or without a dictionary view, the
        /// task returns silently.
        /// </summary>
        [Task("Svod.DeleteFromConnectionPool")]
        public static void DeleteFromConnectionPool(ISimplePresenter presenter, DataSource dataSource, SvodTaskDescription tasks)
        {
            var parameter = tasks.GetParams();
            if (!parameter.ContainsKey("FIELD"))
            {
                return;
            }
            var view = presenter.View as IBaseDictionaryView;
            if (view == null)
            {
                return;
            }
            // Values are collected on the calling thread before the background work starts, so
            // later checkbox changes do not affect this run.
            var itemsToDelete = (view as IBaseDictionaryViewInheritable).GetValuesFromCheckedRows(parameter["FIELD"]);
            presenter.BeginBackgroundCommand(
                "Удаление сеансов...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    delegate(IBackgroundHandler sender, out object result, object[] args2)
                    {
                        result = null;
                        // One KillUser call runs for each checked value, in order; an exception
                        // stops the loop, leaving later logins untouched.
                        foreach (var login in itemsToDelete)
                        {
                            LoadDataModel2.KillUser(sender, login.ToString(), new LoadDataContext2(dataSource, false));
                        }

                        return true;
                    }
                )
                .OnCompleted(
                    // Обновление словаря
                    (OnCompletedCommand)delegate
                    {
                        presenter.BeginReload();
                    }
                )
                .OnFailed((s, e) => SvodTasks.SaveAndShowSvodError(
                    "Ошибка при удалении пользователя из пула соединений",
                    e)),
                null);
        }

        /// <summary>
        /// Opens UserPresenter2 for a request: UserLink is fixed at -1 and the request's own link
        /// goes into RequestLink, under the generic users caption.
        /// </summary>
        [Task("Svod.OpenUserRequest")]
        public static void OpenUserRequest(DataSource dataSource, int link, int target_link)
        {
            var userId = new UserIdentifier()
            {
                UserLink = -1,
                RequestLink = link,
                
            };
            var context = new FrameContext(Core.Views.Abstract.Frame.FrameType.MDI)
            {
                FrameInfo = new FrameInfo
                {
                    Text = "Пользователи"
                }
            };

            DomainProvider.ResolvePresenter<UserPresenter2>(dataSource, userId, context).BeginOpen();

        }

        /// <summary>
        /// Imports users through the authorization service; it needs at least one of the two
        /// app-server flags set, otherwise it shows an info box and returns.
        /// </summary>
        [Task("Svod.ImportUsers")]
        public static void ImportUsers(ISimplePresenter presenter)
        {
            if (!CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServerForAuthorization
                && !CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
            {
                ChooseBox.Show("Режим доступен только при работе через cервис авторизации!", "Внимание", ChooseIcons.Info);
                return;
            }

            // The override makes the host container's buttons visible during the operation, and
            // FailMessageResolver gives failures a fixed message text.
            presenter.BeginBackgroundCommand(
                "Загрузка пользователей...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
                    {
                        // Uses the current session's user name and password plus the configured
                        // data source type, server and database, all read on the background
                        // thread.
                        ServiceHelper.ImportUsers(
                            ApplicationContext.Current.ConnectionSettings.UserName, 
                            ApplicationContext.Current.ConnectionSettings.Password,
                            CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType,
                            CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server,
                            CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase);
                        result = null;

                        return true;
                    }
                )
                .OnCompleted(
                    (OnCompletedCommand)delegate
                    {
                        // Reloads the calling presenter so the imported users appear.
                        presenter.BeginReload();
                    }
                )
                .OnFailed((s, e) => ErrorHelper.ShowAndLogError("Ошибка при загрузке пользователей", e))
                .FailMessageResolver((error) => "Ошибка при загрузке пользователей"),
                new ViewContext.OverrideProperties() { HostContainerStyle = new Core.Views.Abstract.HostContainer.Style.HostContainerStyle() { ButtonsVisible = true } });
        }

        #endregion
    }
}
