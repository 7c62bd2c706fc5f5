/*
 * Builds lists of Command objects that drive automated UI tests over WinForms windows. The entry
 * GetCommands(Form, List<Control>, object) finds the window under test and checks it with Contain.
 * It then uses reflection to call the two-parameter GetCommands overload whose first parameter
 * fits that window. Each overload turns toolbar buttons, grids, trees, editors and buttons into
 * commands through AddCommandsToToolbar, AddCommandsWithout and GetGridCommands, and some also
 * click, select or close UI along the way. Static fields carry state between calls, and UI reads
 * and tab switches go through MainThreadSynchronizationContext.Send.
 */
namespace Allabex.Svod.Testing.TestingObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTree;
    using Infragistics.Win.UltraWinEditors;
    
    using Allabex.Core.Multithreading.SynchronizationContexts;
    using Allabex.Core.Testing.Tools;
    using Allabex.Core.Testing.TestingObjects;
    using Allabex.Core.Views;
    using Allabex.Core.Views.Abstract;
    using Allabex.Core.WinViews.Abstract.BaseControls;
    using Allabex.Core.WinViews.Forms;
    using Allabex.Svod.DomainObjects.MetaData;
    using Allabex.Svod.DomainModels.Report.SavedForm;
    using Allabex.Svod.Views.UI.BudgetHierarchy;
    using Allabex.Svod.Views.UI.Dictionary;
    using Allabex.Svod.Views.UI.Report;
    using Allabex.Svod.Views.UI.Report.SavedForm;
    using Allabex.Svod.Views.UI.User;
    using Allabex.Svod.WinViews.Forms;
    using Allabex.Svod.WinViews.Forms.Dictionary;
    using Allabex.Svod.WinViews.UI.Report;
    using Allabex.Svod.WinViews.UI.Report.SavedForm;
    using Allabex.Svod.WinViews.UI.User
;
    /// <summary>
    /// Тестируемые окна.
    /// </summary>
    public static class TestingViews
    {
        #region Window Names
        /// <summary>
        /// Окно с информацией по исключению
        /// </summary>
        public const string EXCEPTION_FORM_NAME = "ExceptionMessageBoxForm2";

        /// <summary>
        /// Окно с ошибками
        /// </summary>
        public const string MESSAGE_BOX_DIALOG = "MessageBoxDialog";
        #endregion

        #region Static Fields
        ///<summary>
        /// Список тестируемых окон.
        ///</summary>
        public static readonly List<Type> Testingviewscollection = new List<Type>
        {
            typeof(IReportView2), 
            typeof(IReportNewTaskView),
            typeof(IReportTaskListView),
            typeof(IUniDictSelectView),
            typeof(IUniDictTreeView),
            typeof(FormBaseDictionaryList),
            typeof(FormSelect),
            typeof(IReportFormListView),
            typeof(IReportStructView),
            typeof(IUserListView),
            typeof(IUserView),
            typeof(IBudgetHierarchyView),
            typeof(ChooseForm),
            typeof(MDIParentForm),
        };

        /// <summary>
        /// Regime names from the last List&lt;string&gt; passed as arg to the entry GetCommands.
        /// The MDIParentForm overload makes one command per regime per tree, so an entry call must
        /// have supplied a list before that overload runs.
        /// </summary>
        private static List<string> m_testingRegimes;

        /// <summary>
        /// Row index that the IReportNewTaskView overload puts into its grid SelectRow commands.
        /// Each call to that overload raises it by one until it reaches m_formsReportsCount - 1.
        /// </summary>
        private static int m_formsReportsIndex;

        /// <summary>
        /// Upper bound for m_formsReportsIndex, taken from the row count of the grid on the window
        /// that the IReportTaskListView overload opens.
        /// </summary>
        private static int m_formsReportsCount;
        #endregion

        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Index 0 with count 1 makes the bound check in the IReportNewTaskView overload fail (0
        /// &lt; 0). The index therefore stays on the first row until a real row count is known.
        /// </summary>
        static TestingViews()
        {
            m_formsReportsIndex = 0;
            m_formsReportsCount = 1;
        }
        #endregion

        #region Properties
        #endregion

        #region Methods
        /// <summary>
        /// Содержит ли окно.
        /// </summary>
        /// <param name="form">Окно.</param>
        /// <returns>Да/Нет.</returns>
        public static bool Contain(Form form)
        {
            // Matches in two passes. The first looks for an implemented interface whose simple
            // name equals a listed type's name, so namespaces are not compared. The second pass
            // covers the listed classes: an exact type-name match or a subclass. For example, a
            // form derived from FormSelect fails the first pass and passes the second through
            // IsSubclassOf.
            bool result = false;
            foreach (Type type in Testingviewscollection)
            {
                if (form.GetType().GetInterface(type.Name) != null)
                {
                    result = true;
                }
            }

            // The second pass runs only when no interface matched in the first.
            if (!result)
            {
                foreach (Type type in Testingviewscollection)
                {
                    if (form.GetType().Name == type.Name || form.GetType().IsSubclassOf(type))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Возвращает список комманд.
        /// </summary>
        /// <param name="currentForm">Тестируемая форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <param name="arg">Аргументы.</param>
        /// <returns>Список комманд.
        /// </returns>
        public static List<Command> GetCommands(Form currentForm, List<Control> controls, object arg)
        {
            // A null or non-list arg leaves m_testingRegimes as an earlier call set it.
            if (arg != null && arg is List<string>)
            {
                m_testingRegimes = (List<string>)arg;
            }

            var result = new List<Command>();

            // First case: the window under test is a Form hosted as the second child of
            // currentForm's first control, and only that slot is inspected.
            if (currentForm.Controls.Count > 0)
            {
                if (currentForm.Controls[0].Controls.Count > 1)
                {
                    var form = currentForm.Controls[0].Controls[1] as Form;
                    if (form != null && Contain(form))
                    {
                        // Reflection dispatch over this class's public methods named GetCommands.
                        // An overload is taken when the form implements an interface named like
                        // its first parameter type, has that exact type name, or subclasses it.
                        // The parameter-count check of 2 leaves out this three-parameter entry
                        // method. The first match in the order GetMethods returns is invoked
                        // statically, with null as target.
                        MethodInfo[] methods = typeof(TestingViews).GetMethods();
                        foreach (MethodInfo methodInfo in methods)
                        {
                            if (methodInfo.Name == "GetCommands")
                            {
                                if (form.GetType().GetInterface(methodInfo.GetParameters()[0].ParameterType.Name) != null ||
                                    form.GetType().Name == methodInfo.GetParameters()[0].ParameterType.Name ||
                                    form.GetType().IsSubclassOf(methodInfo.GetParameters()[0].ParameterType))
                                {
                                    if (methodInfo.GetParameters().Length == 2)
                                    {
                                        // Returning here skips the exception and message-box
                                        // checks below.
                                        return methodInfo.Invoke(null, new object[] { form, controls }) as List<Command>;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // GetFormFromControl starts at the first child itself. cForm is therefore that child
            // when it is a Form, and otherwise its parent, currentForm.
            var cForm = GetFormFromControl(currentForm.Controls[0]);

            // Reached only when the embedded case above returned nothing; the same dispatch is
            // then tried on this window.
            if (cForm != null)
            {
                if (Contain(cForm))
                {
                    MethodInfo[] methods = typeof(TestingViews).GetMethods();
                    foreach (MethodInfo methodInfo in methods)
                    {
                        if (methodInfo.Name == "GetCommands")
                        {
                            // As in the embedded-form branch, interfaces, type names and
                            // subclasses are matched here.
                            if (cForm.GetType().GetInterface(methodInfo.GetParameters()[0].ParameterType.Name) != null ||
                                cForm.GetType().Name == methodInfo.GetParameters()[0].ParameterType.Name ||
                                cForm.GetType().IsSubclassOf(methodInfo.GetParameters()[0].ParameterType))
                            {
                                if (methodInfo.GetParameters().Length == 2)
                                {
                                    return methodInfo.Invoke(null, new object[] { cForm, controls }) as List<Command>;
                                }
                            }
                        }
                    }
                }

                // Windows not handled by an overload are recognised by exact type name. These two
                // get named commands on currentForm rather than commands on their controls.
                if (cForm.GetType().Name == EXCEPTION_FORM_NAME)
                {
                    result.Add(new Command(currentForm, "GetExceptionInformation"));
                }

                if (cForm.GetType().Name == MESSAGE_BOX_DIALOG)
                {
                    result.Add(new Command(currentForm, "RemoveExceptionMessageBox"));
                }
            }

            // Empty when the window matched nothing.
            return result;
        }

        /// <summary>
        /// Возвращает список комманд для <paramref name = "form" /> и <paramref name = "controls" />.
        /// </summary>
        /// <param name = "form">The form.</param>
        /// <param name = "controls">The controls.</param>
        /// <returns>
        /// Список комманд.
        /// </returns>
        public static List<Command> GetCommands(this IBudgetHierarchyView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            // Only the create toolbar button is exposed. AddCommandsToToolbar adds it only if the
            // first toolbar of a dock area in controls contains it.
            result = AddCommandsToToolbar(result, controls, new List<string> { "Создать..." });

            return result;
        }

        /// <summary>
        /// Возвращает список комманд для <paramref name = "form" /> и <paramref name = "controls" />.
        /// </summary>
        /// <param name = "form">The form.</param>
        /// <param name = "controls">The controls.</param>
        /// <returns>
        /// Список комманд.
        /// </returns>
        public static List<Command> GetCommands(this IUserView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            var scaner = new Scaner();

            // Each editor is found by type and control name, and a missing one is skipped. The
            // command targets a control nested three levels inside the editor, reached through its
            // child collections.
            var name1 = scaner.FindByName(form as Form, typeof(BaseTextEditor), "baseTextEditor2") as BaseTextEditor;
            if (name1 != null)
            {
                // For this editor the first step goes to the second child, not to the first as for
                // the other editors.
                result.Add(new Command(name1.Controls[1].Controls[0].Controls[0]));
            }

            var name2 = scaner.FindByName(form as Form, typeof(BaseTextEditor), "baseTextEditor4") as BaseTextEditor;
            if (name2 != null)
            {
                result.Add(new Command(name2.Controls[0].Controls[0].Controls[0]));
            }

            var name3 = scaner.FindByName(form as Form, typeof(BaseTextEditor), "baseTextEditor7") as BaseTextEditor;
            if (name3 != null)
            {
                result.Add(new Command(name3.Controls[0].Controls[0].Controls[0]));
            }

            var name4 = scaner.FindByName(form as Form, typeof(BaseCheckEditor), "baseCheckEditor1") as BaseCheckEditor;
            if (name4 != null)
            {
                result.Add(new Command(name4.Controls[0].Controls[0].Controls[0]));
            }

            var name5 = scaner.FindByName(form as Form, typeof(BaseComboEditor), "baseComboEditor1") as BaseComboEditor;
            if (name5 != null)
            {
                result.Add(new Command(name5.Controls[0].Controls[0].Controls[0]));
            }

            // The rights grid is searched inside the UserFormRightsViewUI found on the form, not
            // across the whole form.
            var name6 = scaner.FindByName(form as Form, typeof(UserFormRightsViewUI), "UserFormRightsViewUI") as UserFormRightsViewUI;
            var name7 = scaner.FindByName(name6, typeof(UltraGrid), "m_ultraGrid") as UltraGrid;
            if (name7 != null)
            {
                result.Add(new Command(name7, new object[] { "SelectRow" }));
            }

            // Save is appended last, after all field commands in the list.
            result = AddCommandsToToolbar(result, controls, new List<string> { "Сохранить" }); 

            return result;
        }

        /// <summary>
        /// Возвращает список комманд для <paramref name = "form" /> и <paramref name = "controls" />.
        /// </summary>
        /// <param name = "form">The form.</param>
        /// <param name = "controls">The controls.</param>
        /// <returns>
        /// Список комманд.
        /// </returns>
        public static List<Command> GetCommands(this IUserListView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            // Only the create toolbar button is exposed.
            result = AddCommandsToToolbar(result, controls, new List<string> { "Создать..." }); 

            return result;
        }

        /// <summary>
        /// Возвращает список комманд для <paramref name = "form" /> и <paramref name = "controls" />.
        /// </summary>
        /// <param name = "form">The form.</param>
        /// <param name = "controls">The controls.</param>
        /// <returns>
        /// Список комманд.
        /// </returns>
        public static List<Command> GetCommands(this FormBaseDictionaryList form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            // A null controls gives an empty list.
            if (controls != null)
            {
                // Every grid gets a SelectRow command before any OK button command is added, so
                // selection comes first in the list.
                result.AddRange(controls.OfType<UltraGrid>().Select(control => new Command(control, new object[] { "SelectRow" })));

                // OK buttons are found by their caption text.
                result.AddRange(controls.Where(control => control is UltraButton && control.Text == "OK").Select(control => new Command(control, new object[] { "Click" })));
            }

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this IUniDictTreeView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            if (controls != null)
            {
                // Trees use the Command constructor with a plain string argument, while grids and
                // buttons get an object array.
                result.AddRange(controls.OfType<UltraTree>().Select(control => new Command(control, "SelectRow")));

                result.AddRange(controls.OfType<UltraGrid>().Select(control => new Command(control, new object[] { "SelectRow" })));

                result.AddRange(controls.Where(control => control is UltraButton && control.Text == "OK").Select(control => new Command(control, new object[] { "Click" })));
            }

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this IUniDictSelectView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            if (controls != null)
            {
                // This builds the same command set as the IUniDictTreeView overload: tree and grid
                // selection first, then the OK button by caption.
                result.AddRange(controls.OfType<UltraTree>().Select(control => new Command(control, "SelectRow")));
                result.AddRange(controls.OfType<UltraGrid>().Select(control => new Command(control, new object[] { "SelectRow" })));

                result.AddRange(controls.Where(control => control is UltraButton && control.Text == "OK").Select(control => new Command(control, new object[] { "Click" })));
            }

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this FormSelect form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            if (controls != null)
            {
                result.AddRange(controls.OfType<UltraGrid>().Select(control => new Command(control, new object[] { "SelectRow" })));

                // Here the OK button is matched by control Name, ButtonOK, rather than by caption.
                result.AddRange(
                    controls.Where(control => control is UltraButton && control.Name == "ButtonOK")
                    .Select(control => new Command(control, new object[] { "Click" })));
            }

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this IReportFormListView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            // Only the create toolbar button is exposed.
            result = AddCommandsToToolbar(result, controls, new List<string> { "Создать..." });

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this IReportStructView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            if (controls != null)
            {
                foreach (var control in controls)
                {
                    // For each tree in controls, every visible top-level node is selected in turn,
                    // and the controls shown for it are turned into commands.
                    if (control is UltraTree)
                    {
                        System.Collections.Generic.List<string> lstTree = new System.Collections.Generic.List<string>();
                        MainThreadSynchronizationContext.Send(
                                              (object state) =>
                                              {
                                                  // Nodes holds only top-level nodes. Their full paths
                                                  // are read on the main thread and kept for the loop
                                                  // below.
                                                  lstTree.AddRange(((control as UltraTree).Nodes).Cast<UltraTreeNode>().Where(node => node.Visible).Select(node => node.FullPath));
                                              },
                                              null);

                        foreach (var path in lstTree)
                        {
                            // The select-node command is added first. The node is then really
                            // selected now with Testing(path), so the scan that follows works on
                            // what that node shows.
                            result.Add(new Command(control, new object[] { path }));

                            (control as UltraTree).Testing(path);

                            var scaner = new Scaner { ClickTabPages = false };
                            var controlsOfReportStructViewUI = scaner.GetControls();

                            // Toolbar areas, trees and grids are excluded, and AddCommandsWithout
                            // also excludes labels. Each remaining control gets a plain command,
                            // then the create button of the scanned toolbars is added.
                            result = AddCommandsWithout(result, controlsOfReportStructViewUI, new System.Collections.Generic.List<Type>
                            {
                                typeof(UltraToolbarsDockArea),
                                typeof(UltraTree),
                                typeof(UltraGrid)
                            });

                            result = AddCommandsToToolbar(result, controlsOfReportStructViewUI, new List<string> { "Создать..." });
                        }
                    }
                }
            }

            var innerscaner = new Scaner();
            // The tab control named tabs is looked up on the form, and the rest of this branch
            // works with its tabs.
            var tabs =
                innerscaner.FindByName(
                    form as Form,
                    typeof(UltraTabControl),
                    "tabs") as UltraTabControl;

            if (tabs != null)
            {
                // Activates and selects only the first tab whose key is new in any letter case, on
                // the main thread.
                foreach (var tab in tabs.Tabs.Cast<UltraTab>().Where(tab => tab.Key.ToLower() == "new"))
                {
                    MainThreadSynchronizationContext.Send(delegate
                    {
                        tab.Active = true;
                        tab.Selected = true;
                    }, null);

                    break;
                }

                if (tabs.Tabs.Count > 1)
                {
                    // Waits on the second tab. The while condition reads as: no page controls, or
                    // a host container whose first child is visible, because && binds tighter than
                    // ||. The loop polls without a delay. It leaves through a break when a
                    // ChooseForm is the testing form, which is then closed, or when the second tab
                    // is neither active nor selected.
                    var secondTab = tabs.Tabs[1];
                    do
                    {
                        if (new Scaner().TestingForm is ChooseForm)
                        {
                            new Scaner().TestingForm.CloseTestingForm();
                            break;
                        }

                        if (!secondTab.Active && !secondTab.Selected)
                        {
                            break;
                        }
                    } 
                    while (secondTab.TabPage.Controls.Count <= 0 || secondTab.TabPage.Controls[0] is IHostContainer && secondTab.TabPage.Controls[0].Controls[0].Visible);

                    // The table-structure view inside the form becomes innerscaner's testing form,
                    // and its trees get the same per-node treatment as above.
                    var name8 = innerscaner.FindByName(form as Form, typeof(ReportTableStructViewUI), "ReportTableStructViewUI") as ReportTableStructViewUI;
                    if (name8 != null)
                    {
                        innerscaner.TestingForm = (Form)name8;
                        var name9 = innerscaner.GetControls();

                        foreach (var control in name9)
                        {
                            if (control is UltraTree)
                            {
                                System.Collections.Generic.List<string> lstTree = new System.Collections.Generic.List<string>();
                                MainThreadSynchronizationContext.Send(
                                                      (object state) =>
                                                      {
                                                          lstTree.AddRange((from node in (control as UltraTree).Nodes.Cast<UltraTreeNode>() where node.Visible select node.FullPath));
                                                      },
                                                      null);

                                foreach (var path in lstTree)
                                {
                                    result.Add(new Command(control, new object[] { path }));

                                    (control as UltraTree).Testing(path);

                                    // The per-node scan uses a new Scaner rather than innerscaner.
                                    var scaner = new Scaner { ClickTabPages = false };
                                    var controlsOfReportStructViewUI = scaner.GetControls();

                                    result = AddCommandsWithout(result, controlsOfReportStructViewUI, new System.Collections.Generic.List<Type>
                                    {
                                        typeof(UltraToolbarsDockArea),
                                        typeof(UltraTree),
                                        typeof(UltraGrid)
                                    });

                                    result = AddCommandsToToolbar(result, controlsOfReportStructViewUI, new List<string> { "Создать..." });
                                }
                            }
                        }
                    }
                }
            }

            // Save from the outer controls is appended after all tree and tab commands.
            result = AddCommandsToToolbar(result, controls, new List<string> { "Сохранить" });

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this IReportView2 form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            if (controls != null)
            {
                // Save is offered first here, and again for each table further down.
                result = AddCommandsToToolbar(result, controls, new List<string> { "Сохранить" }); 
            }

            var scaner = new Scaner();

            // The status combo command carries a fixed value to choose.
            var name1 = scaner.FindByName(form as Control, typeof(UltraCombo), "ReportStatusEditor");
            if (name1 != null)
            {
                result.Add(new Command(name1, new object[] { "Редактирование" }));
            }

            var name2 = scaner.FindByName(form as Control, typeof(BaseTextEditor), "BudgetViewer");
            if (name2 != null)
            {
                // Commands for the viewer editors target their InnerControl.
                result.Add(new Command((name2 as BaseTextEditor).InnerControl));
            }

            var name3 = scaner.FindByName(form as Control, typeof(BaseTextEditor), "OrganizationViewer");
            if (name3 != null)
            {
                result.Add(new Command((name3 as BaseTextEditor).InnerControl));
            }

            // Every ReportTableViewUI2 in the form is handled in turn. Its tab page is brought
            // forward before its controls are scanned.
            var name4 = scaner.FindAll(form as Control, typeof(ReportTableViewUI2));
            foreach (ReportTableViewUI2 tableView in name4)
            {
                ActivateTab(tableView);
                var controlsOfReportTableViewUI2 = new Scaner { TestingForm = (Form)tableView }.GetControls();

                // Captions are taken in the order given, so the list follows this order. A caption
                // with | names a nested item: on a toolbar whose text is T, Строки|Показать все
                // строки is looked up as T|Строки|Показать все строки.
                result = AddCommandsToToolbar(result, controlsOfReportTableViewUI2, new List<string> { "Строки|Показать все строки", "Строки|Скрыть пустые строки", "Создать..." });

                // Aggregate threads result through GetGridCommands for each grid, which appends
                // cell commands and returns the same list.
                result = controlsOfReportTableViewUI2.OfType<UltraGrid>()
                    .Aggregate(result, (current, gridControl) => GetGridCommands(gridControl, current, tableView));

                if (controls != null)
                {
                    // Save is placed again between this table's cell commands and its copy and
                    // delete commands.
                    result = AddCommandsToToolbar(result, controls, new List<string> { "Сохранить" });
                }
                                         
                result = AddCommandsToToolbar(result, controlsOfReportTableViewUI2, new List<string> { "Копировать|Копировать", "Удалить" });

                if (controls != null)
                {
                    result = AddCommandsToToolbar(result, controls, new List<string> { "Журнал событий" });
                }

                result = AddCommandsToToolbar(result, controlsOfReportTableViewUI2, new List<string> { "Инверсия|Инверсия", "Разметить все" });

                // The same caption is listed twice, so when the button exists two identical
                // commands are added in a row.
                result = AddCommandsToToolbar(result, controlsOfReportTableViewUI2, new List<string> { "Настройки|Автодосчет", "Настройки|Автодосчет", "Обновить" });

                if (controls != null)
                {
                    // Totals and check commands come from the outer controls, once per table.
                    result = AddCommandsToToolbar(result, controls, new List<string> { "Расчет итогов|Расчет текущей таблицы", "Расчет итогов|Расчет формы" }); 

                    result = AddCommandsToToolbar(result, controls, new List<string> { "Проверка КС|Проверить текущую таблицу", "Проверка КС|Проверить форму" });
                }
            }

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this IReportNewTaskView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            if (controls != null)
            {
                // AddRange enumerates the query at once, so each command's argument array holds
                // the index value from before the increment below.
                result.AddRange(controls.OfType<UltraGrid>().Select(control => new Command(control, new object[] { "SelectRow", m_formsReportsIndex })));

                // The confirmation button is matched by control Name, okButton.
                result.AddRange(
                    controls.Where(control => control is UltraButton && control.Name == "okButton")
                    .Select(control => new Command(control, new object[] { "Click" })));
            }

            // The index advances by one per call and stops at the last row, m_formsReportsCount - 1.
            // Repeated calls therefore select successive grid rows up to the last one; the count is
            // set by IReportTaskListView from the row count.
            if (m_formsReportsIndex < m_formsReportsCount - 1)
            {
                m_formsReportsIndex++;
            }

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this IReportTaskListView form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();

            Scaner scaner = null;
            // The navigation view is searched in the main form on the main thread. A random path
            // from its first tree becomes a single tree command.
            MainThreadSynchronizationContext.Send(
                (object state) =>
                {
                    scaner = new Scaner();
                    var nvc = scaner.FindByName(scaner.MainForm, typeof(ReportNavigationViewUI), typeof(ReportNavigationViewUI).Name);
                    if (nvc != null)
                    {
                        scaner.TestingForm = nvc as Form;
                        var rnViewUIControls = scaner.GetControls();
                        var mUltraTree =
                            rnViewUIControls.Where(rnViewUIControl => rnViewUIControl as UltraTree != null).Select(
                                rnViewUIControl => rnViewUIControl as UltraTree).FirstOrDefault();
                        if (mUltraTree != null)
                        {
                            System.Collections.Generic.List<string> lst = new System.Collections.Generic.List<string>();
                            MainThreadSynchronizationContext.Send(
                                                  (object innerState) =>
                                                  {
                                                      // CreateCollection is expected to flatten each node
                                                      // into the accumulating list. An empty tree leaves
                                                      // lst empty, and then no tree command is added.
                                                      lst = ((mUltraTree).Nodes).Cast<UltraTreeNode>().Aggregate(
                                                          lst,
                                                          (current, node) => node.CreateCollection(current));
                                                  },
                                                  null);

                            if (lst.Count > 0)
                            {
                                // A new Random is made per call. Next(Count) gives an index from 0
                                // to Count - 1, so five paths give 0 to 4.
                                var random = new Random();
                                var rand = random.Next(lst.Count);
                                result.Add(new Command(mUltraTree, new object[] { lst[rand] }));
                            }
                        }
                    }
                },
                null);

            // For each toolbar area the new-form button is clicked now rather than queued. It is
            // tried first under Свод in the first toolbar, then at the toolbar's top level, and
            // clicked only when visible and enabled. This opens the window whose grid rows are
            // counted below.
            foreach (var control in controls.OfType<UltraToolbarsDockArea>())
            {
                var path = control.ToolbarsManager.Toolbars[0].Text + "|Свод|Новая форма";
                var name = control.ToolbarsManager.Toolbars[0].Text;
                var btn = control.ToolbarsManager.Toolbars[0].Contain(name, path, true);
                if (btn != null && btn.VisibleResolved && btn.EnabledResolved)
                {
                    control.Testing("Свод|Новая форма");
                }
                else
                {
                    path = control.ToolbarsManager.Toolbars[0].Text + "|Новая форма";
                    btn = control.ToolbarsManager.Toolbars[0].Contain(name, path, true);
                    if (btn != null && btn.VisibleResolved && btn.EnabledResolved)
                    {
                        control.Testing("Новая форма");
                    }
                }
            }

            // Polls on the main thread until scaner.Equals(form) is false, sleeping
            // WaitMilliSeconds each time. With counter at 100 the check runs 101 times, because
            // the break comes after the check and sleep made at counter 0.
            bool newform = false;
            scaner = new Scaner();
            int counter = 100;
            while (!newform)
            {
                MainThreadSynchronizationContext.Send(
                                      (object state) =>
                                      {
                                          if (!scaner.Equals(form))
                                          {
                                              newform = true;
                                          }
                                      },
                                      null);

                Thread.Sleep(ExtensionMethods.WaitMilliSeconds);
                if (counter <= 0)
                {
                    break;
                }

                counter--;
            }

            if (newform)
            {
                // With several grids the last one's row count wins. With no grid,
                // m_formsReportsCount keeps its previous value.
                var controlsOfUniDictTreeGridViewUI = scaner.GetControls();
                foreach (var gridControl in controlsOfUniDictTreeGridViewUI.OfType<UltraGrid>())
                {
                    m_formsReportsCount = gridControl.Rows.Count;
                }

                // One new-form command is added per row. For example, 4 rows give 4 commands,
                // matching the 4 row indexes, 0 to 3, that the IReportNewTaskView overload steps
                // through.
                for (int i = 0; i < m_formsReportsCount; i++)
                {
                    result = AddCommandsToToolbar(result, controls, new List<string> { "Новая форма" });
                }

                // Closes the window opened by the click above. When the wait ran out, nothing is
                // added and nothing is closed.
                scaner.TestingForm.CloseTestingForm();
            }

            return result;
        }

        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this ChooseForm form, IEnumerable<Control> controls)
        {
            // If a label on the form matches any of these phrases, the Да buttons are returned.
            // Otherwise the Нет buttons are returned, and if there are none, the buttons captioned
            // ОК, which may also be none.
            if (form.ChooseFormContain("Будет удалено")
                || form.ChooseFormContain("установить/снять дату подписания")
                || form.ChooseFormContain("подтвердить документы")
                || form.ChooseFormContain("отменить подтверждение документов")
                || form.ChooseFormContain("будет произведено формирование сводных")
                || form.ChooseFormContain("Рассчитать")
                || form.ChooseFormContain("проставить аналитические признаки"))
            {
                return controls.Where(control => control is Button && control.Text == "Да").Select(control => new Command(control)).ToList();
            }

            var list = controls.Where(control => control is Button && control.Text == "Нет").Select(control => new Command(control)).ToList();
            if (list.Count <= 0)
            {
                return controls.Where(control => control is Button && control.Text == "ОК").Select(control => new Command(control)).ToList();
            }
            
            return list;
        }
        
        /// <summary>
        /// Возвращает список команд для <paramref name="form"/> и <paramref name="controls"/>.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="controls">Контролы.</param>
        /// <returns>Список команд.
        /// </returns>
        public static List<Command> GetCommands(this MDIParentForm form, IEnumerable<Control> controls)
        {
            var result = new List<Command>();
            // One command per tree per regime, each with the regime name and the value 3000. For
            // example, 2 trees and 3 regimes give 6 commands, grouped by tree.
            foreach (var control in controls.OfType<UltraTree>())
            {
                result.AddRange(
                   m_testingRegimes.Select(regime => new Command(control, new object[] { regime, 3000 })));
            }

            return result;
        }

        /// <summary>
        /// Находит форму по контролу.
        /// </summary>
        /// <param name="control">Контрол.</param>
        /// <returns>Форма</returns>
        public static Form GetFormFromControl(Control control)
        {
            // Walks up Parent links from the control itself to the first Form. Returns null when
            // control is null or no ancestor is a Form.
            Control result = control;
            while (!(result is Form))
            {
                if (result == null)
                {
                    break;
                }

                result = result.Parent;
            }

            return result as Form;
        }
        #endregion

        #region Private Methods
        private static List<Command> AddCommandsToToolbar(List<Command> list, IEnumerable<Control> controls, IEnumerable<string> btnCaptions)
        {
            // Pairs every caption with every control, captions outermost, and keeps only dock
            // areas. For each pair the path is the first toolbar's text, a bar, then the caption,
            // and the pair becomes a command only if Contain finds that button. For captions A, B
            // and dock areas D1, D2 the order is (A, D1), (A, D2), (B, D1), (B, D2). The given
            // list is extended and returned.
            list.AddRange(
                btnCaptions
                    .SelectMany(btncaption => controls, (btncaption, control) => new { btncaption, control })
                    .Where(pair => pair.control is UltraToolbarsDockArea)
                    .Select(pair => new { pair, pathStr = ((UltraToolbarsDockArea)pair.control).ToolbarsManager.Toolbars[0].Text + "|" + pair.btncaption })
                    .Select(withPath => new { withPath, lastPathStr = ((UltraToolbarsDockArea)withPath.pair.control).ToolbarsManager.Toolbars[0].Text })
                    .Select(withLast => new { withLast, btn = ((UltraToolbarsDockArea)withLast.withPath.pair.control).ToolbarsManager.Toolbars[0].Contain(withLast.lastPathStr, withLast.withPath.pathStr, false) })
                    .Where(item => item.btn != null)
                    .Select(item => new Command(item.withLast.withPath.pair.control, new object[] { item.withLast.withPath.pair.btncaption })));

            return list;
        }

        /// <summary>
        /// Содержит список ChooseForm нужные слова.
        /// </summary>
        /// <param name="form">ChooseForm.</param>
        /// <param name="text">Текст содержащего.</param>
        /// <returns>True, если содержит.</returns>
        public static bool ChooseFormContain(this ChooseForm form, string text)
        {
            bool contain = false;
            // contain is read after Send returns, so the result relies on Send running the
            // delegate before it returns.
            MainThreadSynchronizationContext.Send(
                    (object state) =>
                    {
                        var scaner = new Scaner();
                        if (scaner.FindByText(form, typeof(Label), text) != null)
                        {
                            contain = true;
                        }
                    },
                    null);

            return contain;
        }

        /// <summary>
        /// Активирует закладку, на которой расположен контрол.
        /// </summary>
        /// <param name="control">Контрол.</param>
        private static void ActivateTab(Control control)
        {
            // Starts from the parent and climbs to the nearest UltraTabPageControl. It stops at
            // null or at a Form reached on the way, and in those cases no tab is changed.
            control = control.Parent;
            while (!(control is UltraTabPageControl))
            {
                if (control == null)
                {
                    break;
                }

                control = control.Parent;

                if (control is Form)
                {
                    break;
                }
            }

            if (control != null && control is UltraTabPageControl)
            {
                var ultraTabPageControl = control as UltraTabPageControl;
                // The tab is made active and selected on the main thread.
                MainThreadSynchronizationContext.Send(
                    (object state) =>
                    {
                        if (ultraTabPageControl.Tab != null)
                        {
                            var tabPageControl = control as UltraTabPageControl;
                            if (tabPageControl != null)
                            {
                                tabPageControl.Tab.Active = true;
                                tabPageControl.Tab.Selected = true;
                            }
                        }
                    },
                    null);
            }
        }

        private static List<Command> GetGridCommands(UltraGrid control, List<Command> currentcommands, IReportTableView2 view)
        {
            // Only band 0 columns are checked, and hidden columns and columns without a tag are
            // skipped. Tag must hold a ColumnDescription or null, because the cast throws
            // otherwise.
            foreach (UltraGridColumn column in control.DisplayLayout.Bands[0].Columns)
            {
                if (!column.Hidden)
                {
                    var columndescription = (ColumnDescription)column.Tag;
                    if (columndescription != null)
                    {
                        // The first qualifying column makes sure a row is active, picking row 0 if
                        // none is. An empty grid returns the list unchanged.
                        if (control.ActiveRow == null && control.Rows.Count > 0)
                        {
                            control.ActiveRow = control.Rows[0];
                        }

                        if (control.ActiveRow == null)
                        {
                            return currentcommands;
                        }

                        // For TypeCol 1 or 2, a dictionary command is added only for sidewall
                        // columns that are editable.
                        if (columndescription.TypeCol == 1
                            || columndescription.TypeCol == 2)
                        {
                            if (columndescription.IsSidewall && columndescription.IsEdited)
                            {
                                currentcommands.Add(new Command(control, "Testing", "GetDictionary", column.Index));
                            }
                        }

                        // For TypeCol 0, a dictionary command is added when the model gives a
                        // dictionary link or the column is an editable code column. Otherwise a
                        // SetText command is added, whose value depends on Type.
                        if (columndescription.TypeCol == 0)
                        {
                            // view.OutcomeInfo must be a ReportTableModel2 for this cast.
                            var dictLink = ((ReportTableModel2)view.OutcomeInfo).GetNonSidewallColumnDictionLink(columndescription);

                            if (dictLink.HasValue || columndescription.IsEditableCodeColumn())
                            {
                                currentcommands.Add(new Command(control, "Testing", "GetDictionary", column.Index));
                            }
                            else
                            {
                                if (columndescription.Type)
                                {
                                    currentcommands.Add(new Command(control, "Testing", "SetText", column.Index, "{F2}Тестовое значение"));
                                }
                                else
                                {
                                    currentcommands.Add(new Command(control, "Testing", "SetText", column.Index, "{F2}999999999999999"));
                                }
                            }
                        }
                    }
                }
            }

            return currentcommands;
        }

        private static List<Command> AddCommandsWithout(List<Command> list, IEnumerable<Control> controls, ICollection<Type> controlsTypes)
        {
            // The label types are added to the caller's collection itself; each caller here passes
            // a fresh list.
            controlsTypes.Add(typeof(UltraLabel));
            controlsTypes.Add(typeof(Label));
            // A control is dropped if its exact type or its direct base type is in the set. Deeper
            // ancestors are not checked, so a class two steps below UltraGrid still gets a
            // command. Every other control gets a plain Command.
            list.AddRange(
                controls
                .Select(control => new { control, containtype = controlsTypes.Contains(control.GetType()) })
                .Select(item => new { item, containbasetype = item.control.GetType().BaseType != null && controlsTypes.Contains(item.control.GetType().BaseType) })
                .Where(entry => !entry.item.containtype && !entry.containbasetype)
                .Select(entry => new Command(entry.item.control)));

            return list;
        }
        #endregion
    }
}
