/*
 * Builds the developer "Инструменты" toolbar from a navigation tree and holds the static methods
 * its items launch. ShowTools registers this type's TaskAttribute methods, then builds the tree.
 * Which items appear, and their access flags, depend on the configured data source, on the
 * application-server setting and on whether the testing assemblies load. It finishes by switching
 * the application into debug mode. Rec keeps the recording state in the video tool's Tag between
 * clicks, and RunQueryAnalyzer launches the first SQL client executable that starts.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.DbClient;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using System;
using System.Reflection;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.MonoViews.DebugTools
{
    public static class DebuggingTools
    {
        #region Консты
        /// <summary>
        /// Equal to typeof(DebuggingTools).Name, the key ShowTools gives the toolbar, so Rec can
        /// find the toolbar again by this constant.
        /// </summary>
        public const string DEBUGGING_TOOLS_PREFIX = "DebuggingTools";
        /// <summary>
        /// These task names are used as item codes. Each matching PluginName and TaskAttribute
        /// string is this prefix followed by the task name, for example
        /// "DebuggingToolsQUERY_ANALYZER".
        /// </summary>
        public const string QUERY_ANALYZER_TASK_NAME = "QUERY_ANALYZER";
        public const string COMMANDS_TASK_NAME = "COMMANDS";
        public const string ENTITY_DEBUGGER_TASK_NAME = "ENTITY_DEBUGGER";
        public const string CACHE_MONITOR_TASK_NAME = "CACHE_MONITOR";
        public const string ADDIN_MONITOR_TASK_NAME = "ADDIN_MONITOR";
        public const string TESTING_TASK_NAME = "TESTING";
        public const string VIDEO_TASK_NAME = "VIDEO";
        #endregion

        #region Функции инструменты разработчика

        /// <summary>
        /// Формирование панели инструментов для отладки
        /// </summary>
        /// <param name="toolbarsManager">Менеджер панелей</param>
        /// <returns></returns>
        public static Toolbar ShowTools(ToolbarsManager toolbarsManager)
        {
            // Registers the static methods of this class marked with TaskAttribute, such as
            // RunAutoTesting under "DebuggingToolsTESTING".
            TaskProvider.RegisterTasks(typeof(DebuggingTools));

            // Nodes passed to tree.AddChild become top-level entries; AddChild on a returned node
            // nests the item beneath it.
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            NavigationItem node;
            INode<INavigationItem> treeNode;

            //Трассировщик 
            node = new NavigationItem
            {
                Code = "SQL_TRACER",
                NodeStyle = UINodeStyle.Leaf,
                Mask = AccessMask.Execute,
                Name = "Трассировщик",
                Image = "sql",
                PluginName = "Core.SqlTrace"
            };
            // With an application server configured, AccessMask.View is added to the tracer item's
            // mask.
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
                //Используется сервер приложений
                node.Mask |= AccessMask.View;
            treeNode = tree.AddChild(node);

            // The client-side tracer variant and the server event trace entry are added under the
            // tracer only for a SqlServer data source.
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType ==
                DataSourceTypes.SqlServer)
            {
                // The child item is made from a clone of the parent's data and then altered. For
                // example, the code "SQL_TRACER" becomes "SQL_TRACER~~2", the Execute flag is
                // cleared and OperationControl is set.
                var treeNodeData = DataUtilities.Clone(treeNode.Data);
                //Трассировщик на клиенте
                treeNodeData.Code += "~~2";
                treeNodeData.NodeStyle = UINodeStyle.Default;
                treeNodeData.Mask &= ~AccessMask.Execute;
                treeNodeData.Mask |= AccessMask.OperationControl;
                treeNode.AddChild(treeNodeData);


                //Трассировка событий сервера
                node = new NavigationItem
                {
                    Code = "TRACE2FILE",
                    NodeStyle = UINodeStyle.Default,
                    Name = "Трассировка событий сервера",
                    PluginName = "Core.SqlTrace2File"
                };
                treeNode.AddChild(node);
            }

            //Редактор SQL-запросов 
            node = new NavigationItem
            {
                Code = "SQL_QUERY",
                NodeStyle = UINodeStyle.Leaf,
                Mask = AccessMask.Execute,
                Name = "Редактор SQL-запросов",
                Image = "sql_gen",
                PluginName = "Core.SqlAdmin.SqlQueryManager" //внутренняя задача
            };
            // treeNode now points at the SQL editor, so the next two children are nested under it.
            treeNode = tree.AddChild(node);

            {
                // Same "~~2" client variant as for the tracer, but added for every data source
                // type.
                var treeNodeData = DataUtilities.Clone(treeNode.Data);
                //Редактор SQL-запросов на клиенте
                treeNodeData.Code += "~~2";
                treeNodeData.NodeStyle = UINodeStyle.Default;
                treeNodeData.Mask &= ~AccessMask.Execute;
                treeNodeData.Mask |= AccessMask.OperationControl;
                treeNode.AddChild(treeNodeData);
            }

            //SQL Query
            node = new NavigationItem
            {
                Code = QUERY_ANALYZER_TASK_NAME,
                NodeStyle = UINodeStyle.Default,
                Name = "SQL Server Management Studio",
                PluginName = "DebuggingToolsQUERY_ANALYZER" //внутренняя задача
            };
            // Same application-server rule as for the tracer: View is added to the Management
            // Studio item's mask.
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
                //Используется сервер приложений
                node.Mask |= AccessMask.View;
            // Nested under the SQL editor node, not at the top level.
            treeNode.AddChild(node);

            //Журнал выполнения команд
            node = new NavigationItem
            {
                Code = COMMANDS_TASK_NAME,
                NodeStyle = UINodeStyle.Default,
                Name = "Журнал выполнения команд",
                Image = "journal_command",
                PluginName = "DebuggingToolsCOMMANDS" //внутренняя задача
            };
            // Added at the top level again, outside the SQL editor group.
            tree.AddChild(node);

            //Разделитель
            node = new NavigationItem
            {
                Code = "_SEPARATOR_1",
                NodeStyle = UINodeStyle.Separator
            };
            tree.AddChild(node);

            //Состояние хранилища
            node = new NavigationItem
            {
                Code = ENTITY_DEBUGGER_TASK_NAME,
                NodeStyle = UINodeStyle.Default,
                Name = "Состояние хранилища",
                Image = "table_search",
                PluginName = "DebuggingToolsENTITY_DEBUGGER" //внутренняя задача
            };
            tree.AddChild(node);

            //Монитор кэша
            node = new NavigationItem
            {
                Code = CACHE_MONITOR_TASK_NAME,
                NodeStyle = UINodeStyle.Default,
                Name = "Монитор кэша",
                Image = "cache",
                PluginName = "DebuggingToolsCACHE_MONITOR" //внутренняя задача
            };
            tree.AddChild(node);

            //Монитор подключаемых модулей
            node = new NavigationItem
            {
                Code = ADDIN_MONITOR_TASK_NAME,
                NodeStyle = UINodeStyle.Default,
                Name = "Монитор подключаемых модулей",
                Image = "plug",
                PluginName = "DebuggingToolsADDIN_MONITOR" //внутренняя задача
            };
            tree.AddChild(node);

            //Разделитель
            node = new NavigationItem
            {
                Code = "_SEPARATOR_2",
                NodeStyle = UINodeStyle.Separator
            };
            tree.AddChild(node);

            //Автоматическое тестирование
            node = new NavigationItem
            {
                Code = TESTING_TASK_NAME,
                NodeStyle = UINodeStyle.Default,
                Name = "Автоматическое тестирование",
                Image = "task",
                PluginName = "DebuggingToolsTESTING" //внутренняя задача
            };
            var testingNode = node;
            // The assemblies are checked once, and the result sets the mask of both the testing
            // item and the video item.
            var testingAssemblyLoaded = TryLoadTestingAssemblies();
            // When either testing assembly fails to load, View is added to this item's mask.
            if (!testingAssemblyLoaded)
                testingNode.Mask |= AccessMask.View;
            tree.AddChild(testingNode);

            //Видеорегистрация
            node = new NavigationItem
            {
                Code = VIDEO_TASK_NAME,
                NodeStyle = UINodeStyle.Default,
                Name = "Видеорегистрация",
                Image = "rec",
                PluginName = "DebuggingToolsVIDEO" //внутренняя задача
            };
            var rec = node;
            // Video recording uses the same testing assembly, so it follows the same load result.
            if (!testingAssemblyLoaded)
                rec.Mask |= AccessMask.View;
            tree.AddChild(rec);

            //Разделитель
            node = new NavigationItem
            {
                Code = "_SEPARATOR_3",
                NodeStyle = UINodeStyle.Separator
            };
            tree.AddChild(node);

            // The toolbar key is typeof(DebuggingTools).Name, that is "DebuggingTools", which
            // matches DEBUGGING_TOOLS_PREFIX.
            var toolbar = MonoToolbarsBuilder.AddToolbar(
                toolbarsManager,
                tree,
                typeof(DebuggingTools).Name,
                "Инструменты",
                false);

            // Set only after the toolbar has been built; an exception while building leaves the
            // flag unchanged.
            SmartApplication.Context.IsDebugMode = true;

            return toolbar;
        }

        /// <summary>
        /// Показать форму автоматического тестирования
        /// </summary>
        [TaskAttribute("DebuggingToolsTESTING")]
        public static void RunAutoTesting()
        {
            // Any failure here ends in the error dialog: a missing assembly, a missing form type
            // (CreateInstance then throws on the null type) or a constructor exception.
            try
            {
                var testingAssembly = Assembly.Load("Allabex.Core.Testing");
                var formType = testingAssembly.GetType("Allabex.Core.Testing.Forms.FormTesting");

                var formTesting = Activator.CreateInstance(formType) as MonoForm;
                // In auto-test mode the form is created but never shown.
                if (formTesting != null && !SmartApplication.Context.IsAutoTestMode)
                    formTesting.Show();
            }
            catch (Exception)
            {
                var appName = Assembly.GetEntryAssembly().GetName().Name;
                ChooseBox.Show(
                    string.Format(
                        "Для использования возможностей автоматического тестирования \r\nнеобходимо подключить к исполняемому проекту сборки \r\nAllabex.Core.Testing и {0}.Testing.",
                        appName), "Автоматическое тестирование", ChooseBoxButtons.Ok, ChooseIcons.Error);
            }
        }

        /// <summary>
        /// Видеорегистрация
        /// </summary>
        [TaskAttribute("DebuggingToolsVIDEO")]
        public static void Rec()
        {
            try
            {
                // Finds the toolbar created by ShowTools and its video tool under the key
                // "DebuggingTools_VIDEO".
                var toolbar = CommonUI.ToolbarsManager.Toolbars[DEBUGGING_TOOLS_PREFIX];
                var videoTool = toolbar.Tools["DebuggingTools_VIDEO"];

                // The writer type is loaded before the state is checked, so without
                // Allabex.Core.Testing both starting and stopping fall into the error dialog.
                var aviWriterType =
                    Assembly.Load("Allabex.Core.Testing").GetType("Allabex.Core.Testing.Tools.AviWriter");
                // A null Tag means no recording is running; SetRecordStatus stores "RECORD" while
                // one is.
                if (videoTool.Tag == null)
                {
                    using (var saveFileDialog = new SaveFileDialog())
                    {
                        saveFileDialog.Filter = "Видео (*.avi)|*.avi";
                        saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        // The file name is the user application name followed by a timestamp in
                        // the "_yyyyMMdd_HHmmss" form and ".avi".
                        saveFileDialog.FileName =
                            CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName +
                            DateTime.Now.ToString("_yyyyMMdd_HHmmss") + ".avi";
                        var result = saveFileDialog.ShowDialog();
                        // Cancelling the dialog leaves the Tag null, so the next click opens the
                        // dialog again.
                        if (result == MonoDialogResult.OK)
                        {
                            // Start receives the chosen path. The tool is switched to the
                            // recording state only after this call returns, so a failed start
                            // leaves the Tag null.
                            aviWriterType.GetMethod("Start").Invoke(aviWriterType, new object[] {saveFileDialog.FileName});
                            SetRecordStatus("RECORD", "stop", videoTool);
                            videoTool.SharedProps.ToolTipText = "Остановить запись";
                        }
                    }
                }
                else
                {
                    // The tool is reset to idle before Stop is called, so it shows idle even if
                    // Stop throws and the error dialog appears.
                    SetRecordStatus(null, "rec", videoTool);
                    videoTool.SharedProps.ToolTipText = "Видеорегистрация";
                    aviWriterType.GetMethod("Stop").Invoke(aviWriterType, null);
                }
            }
            catch (Exception)
            {
                var appName = Assembly.GetEntryAssembly().GetName().Name;
                ChooseBox.Show(
                    string.Format(
                        "Для использования возможностей автоматического тестирования \r\nнеобходимо подключить к исполняемому проекту сборки \r\nAllabex.Core.Testing и {0}.Testing.",
                        appName), "Автоматическое тестирование", ChooseBoxButtons.Ok, ChooseIcons.Error);
            }
        }

        /// <summary>
        /// Stores the recording state in the tool's Tag and replaces its image; a null or empty
        /// image name clears the image.
        /// </summary>
        static void SetRecordStatus(string status, string imageName, ToolBase videoTool)
        {
            //Установка изображения для видеорегистратора
            videoTool.Tag = status;
            System.Drawing.Image image = null;
            if (!string.IsNullOrEmpty(imageName))
            {
                // A trailing "32" is cut off, so "rec32" loads "rec".
                if (imageName.EndsWith("32"))
                    imageName = imageName.Remove(imageName.Length - 2);

                image = ResourceProvider.ResourceProvider.LoadImage(imageName);
            }
            videoTool.Image = image;
        }

        /// <summary>
        /// True only when both Allabex.Core.Testing and the entry assembly's ".Testing" assembly
        /// load; any exception gives false.
        /// </summary>
        static bool TryLoadTestingAssemblies()
        {
            //Загружена ли сборка тестирования
            try
            {
                //Проверка сборки Allabex.Core.Testing, чтобы нельзя было использовать тесты на клиенте
                Assembly.Load("Allabex.Core.Testing");
                //Проверка наличия сборки тестов
                Assembly.Load(Assembly.GetEntryAssembly().GetName().Name + ".Testing");
                // Both loads must succeed: Allabex.Core.Testing, then the entry assembly name with
                // ".Testing" appended.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Показать трассировщик запросов
        /// </summary>
        public static void ShowSqlTracer()
        {
            // With no tracer open, a new one is opened as a form; otherwise the existing view is
            // set to ClientOnly and shown again.
            if (SingletonView<SqlTracerView>.Instance == null)
            {
                var frameContext = new FrameContext(FrameType.Form) { ViewShowMode = ViewShowMode.UI };
                SingletonView<SqlTracerView>.Open(frameContext);
            }
            else
            {
                // переключение на окно трассировщика
                SingletonView<SqlTracerView>.Instance.ViewContext.ViewShowMode = ViewShowMode.ClientOnly;
                SingletonView<SqlTracerView>.Instance.ViewContext.Show();
            }
        }

        /// <summary>
        /// Запуск анализатора запросов SQL Server 9 (Visual Studio 2005) и SQL Server 10 (Visual Studio 2008)
        /// </summary>
        [TaskAttribute("DebuggingToolsQUERY_ANALYZER")]
        public static void RunQueryAnalyzer()
        {
            // Server, database, user and password each pass through QuoteArgument, so values with
            // spaces or quotes stay single arguments.
            var arguments = string.Format("-S {0} -d {1} -U {2} -P {3}",
                QuoteArgument(ApplicationContext.Current.ConnectionSettings.Server),
                QuoteArgument(ApplicationContext.Current.ConnectionSettings.DataBase),
                QuoteArgument(ApplicationContext.Current.ConnectionSettings.UserName),
                QuoteArgument(ApplicationContext.Current.ConnectionSettings.Password));
            // One Process object is reused across attempts; only FileName changes between them.
            var proc = new System.Diagnostics.Process
                           {
                               StartInfo =
                                   {
                                       Arguments = arguments
                                   }
                           };

            // Tried in this order, newest client first. The first one that starts ends the loop,
            // and any start exception moves on to the next. If none starts, the method returns
            // without telling the user.
            string[] availableTools = {"ssms.exe", "sqlwb.exe", "isqlw.exe"};
            foreach (var tool in availableTools)
            {
                proc.StartInfo.FileName = tool;
                try
                {
                    proc.Start();
                }
                catch (Exception)
                {
                    continue;
                }
                //Все хорошо (панель запустилась)
                break;
            }
            // Runs whether or not any tool started; it frees this Process object and leaves a
            // started program running.
            proc.Dispose();
        }

        static string QuoteArgument(string value)
        {
            // Null becomes "\"\"", and inner quotes are escaped: my"db turns into "my\"db".
            return "\"" + (value ?? string.Empty).Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Показ журнала выполнения команд
        /// </summary>
        [TaskAttribute("DebuggingToolsCOMMANDS")]
        public static void ShowCommandsLog()
        {
        }

        /// <summary>
        /// Состояние хранилища
        /// </summary>
        [TaskAttribute("DebuggingToolsENTITY_DEBUGGER")]
        public static void ShowOutcomeInfoStorageMonitor()
        {
        }

        [TaskAttribute("DebuggingToolsCACHE_MONITOR")]
        public static void ShowCacheMonitor()
        {
        }

        /// <summary>
        /// Монитор подключаемых модулей
        /// </summary>
        [TaskAttribute("DebuggingToolsADDIN_MONITOR")]
        public static void ShowAddinMonitor()
        {
        }

        #endregion
    }
}
