/*
 * Shows a form listing the ".desktop" files kept under DesktopSettings.DesktopPath in a grid with
 * check boxes. Most actions are not done here: the form raises OperationDesktopList or
 * OperationDesktop and a listener acts on them. Deleting, exporting and importing local files are
 * handled directly. Draw receives a DesktopListViewState and then either binds the model's table
 * or picks a default desktop. The Load handler reads m_viewState.Mode, so Draw must have supplied
 * a state before the form loads. In View mode a background worker waits for file changes and then
 * asks the listener for a refresh, keeping the user's check marks across the reload.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

using Allabex.Core.Configuration;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.UI.MainForm;
using Allabex.Core.Views.Desktop;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.MonoViews.UI
{
    /// <summary>
    /// Serves as the desktop manager view. Its toolbar state depends on how many rows the grid has
    /// and which names are checked, and is recomputed after each bind.
    /// </summary>
    public class DesktopListView : NestedFormView, IDesktopListView
    {
        #region Поля
        /// <summary>
        /// Created only by Worker, in View mode. OnClosing sets it to null, which is what stops the
        /// completion handler from re-arming the watch.
        /// </summary>
        private BackgroundWorker m_backgroundWorker;
        /// <summary>
        /// Holds the column 0 values of the rows whose column 1 flag was true at the last
        /// GetChekedItems snapshot. It is null until the first snapshot, and Refresh uses it to
        /// restore check marks.
        /// </summary>
        private List<string> m_chekedItems;
        /// <summary>
        /// Set by GridMouseClick to true only when the click's X lies strictly between 20 and 40.
        /// </summary>
        private bool m_drawpin;
        /// <summary>
        /// Stays false until DrawDesktop has finished its first bind, so row activations raised
        /// during that bind skip TestCheckedRows.
        /// </summary>
        private bool m_isBinding;
        /// <summary>
        /// Holds the last state accepted by Draw. It supplies Mode, Title and CloseCode, the column
        /// key used to read names and links from checked rows.
        /// </summary>
        private DesktopListViewState m_viewState;

        private MonoButton btnCancel;
        private ToolbarsManager utmDesktopList;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private MonoButton btnOK;
        private KSPanel ksPanel1;
        private MonoGridControl gridDictionary;
        private IContainer components = null;
        #endregion

        #region Конструкторы
        public DesktopListView()
        {
            InitializeComponent();
        }
        #endregion

        #region Свойства
        public MonoGridControl GridControl { get { return gridDictionary; } }

        public ToolbarsManager ToolbarsManager { get { return utmDesktopList; } }
        
        /// <summary>
        /// States of any other type are ignored and base.Draw is not called for them. The cast of
        /// OutcomeInfo to DesktopListModel throws if the model is of another type, and base.Draw
        /// runs only after the desktop has been chosen.
        /// </summary>
        public override void Draw(IViewState viewState)
        {
            if (!(viewState is DesktopListViewState)) return;
            m_viewState = (DesktopListViewState)viewState;
            Text = m_viewState.Title;

            if (((DesktopListModel)OutcomeInfo).Data != null)
            {
                DrawDesktop(((DesktopListModel)OutcomeInfo).Data);
            }
            else
            {
                DrawDefaultDesktop();
            }
            base.Draw(viewState);
        }
        #endregion

        #region Методы


        /// <summary>
        /// Binds first, then sets column properties, then sets m_isBinding. In View mode it starts
        /// the file watcher; in DataBase mode it only shrinks the form to 300 by 300.
        /// </summary>
        private void DrawDesktop(DataTable dt)
        {
            DataBind(dt);
            GridUtils.SetColumnProperties(GridControl, false, true);
            m_isBinding = true;
            switch (m_viewState.Mode)
            {
                case WorkMode.View:
                    Worker();
                    break;
                case WorkMode.DataBase:
                    Size = new Size(300, 300);
                    break;
            }
        }

        

        /// <summary>
        /// Tries DefaultDesktop first, then LastDesktop. A name is used only if its file exists.
        /// For example, "Work" is checked as DesktopPath combined with "Work" plus ".desktop". If
        /// neither file exists, SelectDesktop is raised with no ListName or OutcomeInfo.
        /// </summary>
        public void DrawDefaultDesktop()
        {
            string defaultDestop = DesktopSettings.InstanceDesktop.DefaultDesktop;
            if (!string.IsNullOrEmpty(defaultDestop))
            {
                if (File.Exists(Path.Combine(DesktopSettings.DesktopPath, defaultDestop) + ".desktop"))
                {

                    // SelectedRow raises SelectDesktop for this single name and may close the
                    // form. The return keeps the LastDesktop fallback from running too.
                    SelectedRow(defaultDestop); return;
                }

            }

            defaultDestop = DesktopSettings.InstanceDesktop.LastDesktop;
            if(!string.IsNullOrEmpty(defaultDestop))
            {
                if (File.Exists(Path.Combine(DesktopSettings.DesktopPath, defaultDestop) + ".desktop"))
                {

                    SelectedRow(defaultDestop); return;
                }
            }
            if (OperationDesktopList != null) OperationDesktopList(this, new DesktopListEventArgs(DesktopListEnum.SelectDesktop));
        }

        /// <summary>
        /// Order matters here. Initialize sets admin-only visibility, and HideElementsToolbar then
        /// hides the editing tools in DataBase mode, overriding that visibility. Unsubscribing
        /// before subscribing keeps the save handler attached once even if Load runs again.
        /// </summary>
        private void DesktopListView_Load(object sender, EventArgs e)
        {
            Initialize();
            InitializeToolbar();
            if (m_viewState.Mode == WorkMode.DataBase) HideElementsToolbar();
            SmartApplication.Instance.AfterClosing -= OnMainFormAfterClosing;
            SmartApplication.Instance.AfterClosing += OnMainFormAfterClosing;
            EnableToolbar();
        }

        /// <summary>
        /// In Refresh mode, each row whose column 0 text is in the last snapshot gets column 1 set
        /// to true. Other rows keep the table's own value. Standart binds the table unchanged. Both
        /// modes then rebind and recompute the toolbar.
        /// </summary>
        public void Refresh(DataTable dt, DesktopMode mode)
        {
            switch (mode)
            {
                case DesktopMode.Standart:
                    break;
                case DesktopMode.Refresh:
                    foreach (DataRow row in dt.Rows)
                    {
                        if (m_chekedItems != null && m_chekedItems.Contains(row[0].ToString()))
                        {
                            row[1] = true;
                        }
                    }
                    break;
            }

             

            DataBind(dt);
            EnableToolbar();
        }

        /// <summary>
        /// DataBind and Update run after DataSource is set, so the grid takes on the new table
        /// right away.
        /// </summary>
        public void DataBind(object dataSource)
        {
            GridControl.DataSource = dataSource;
            GridControl.DataBind();
            GridControl.Update();
        }

        private void SelectedRow()
        {
            SelectedRow(GetNameDesktop());
        }

        /// <summary>
        /// An empty or null name returns before the close check, so the form stays open.
        /// </summary>
        private void SelectedRow(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                List<string> names = new List<string>();
                names.Add(name);
                SelectedRow(names);
            }
        }

        /// <summary>
        /// SelectDesktop is raised only for a non-empty list. The CloseFormAfterSelect check runs
        /// even when the list is empty, so with that setting on, the form closes even when nothing
        /// is selected.
        /// </summary>
        private void SelectedRow(List<string> names)
        {
            if (names.Count != 0)
            {

                if (OperationDesktopList != null)
                {
                    OperationDesktopList(this, new DesktopListEventArgs(DesktopListEnum.SelectDesktop) { ListName = names, OutcomeInfo = OutcomeInfo });
                }
            }

            if (DesktopSettings.InstanceDesktop.CloseFormAfterSelect)
            {
                Close();
            }

        }

        /// <summary>
        /// Uses the state's CloseCode as the column GridUtils reads from checked rows. btnOK_Click
        /// reads each row's cells by the same key.
        /// </summary>
        private List<string> GetNameDesktop()
        {
            return GridUtils.GetCheckedLinks(GridControl, m_viewState.CloseCode);
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not numeric, so this suits only grids whose
        /// CloseCode column holds numbers. It is called only from the DataBase-mode paths.
        /// </summary>
        private List<int> GetLinkDesktop()
        {
            List<string> linksStr = GridUtils.GetCheckedLinks(GridControl, m_viewState.CloseCode);
            return linksStr.Select(link => Convert.ToInt32(link)).ToList();
        }

        /// <summary>
        /// Enables btnSaveBaseUsers first, then disables it if any checked name is non-empty and
        /// lacks the "(системный)" suffix. With {"A (системный)", "B"} checked, "B" disables it.
        /// With nothing checked, it stays enabled. Because EnableToolbar calls this last, this
        /// method decides that button's final state.
        /// </summary>
        private void TestCheckedRows()
        {
            List<string> list = GetNameDesktop();
            ToolbarsManager.Tools["btnSaveBaseUsers"].SharedProps.Enabled = true;
            foreach(string item in list)
            {
                if(!string.IsNullOrEmpty(item) && !item.EndsWith("(системный)"))
                {
                    ToolbarsManager.Tools["btnSaveBaseUsers"].SharedProps.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The check-mark snapshot is taken before Refresh is raised. That way a listener that
        /// answers with Refresh(dt, DesktopMode.Refresh) gets the marks back.
        /// </summary>
        private void RefreshList()
        {
            GetChekedItems();
            if (OperationDesktopList != null) OperationDesktopList(this, new DesktopListEventArgs(DesktopListEnum.Refresh));
        }

        #region Misc

        /// <summary>
        /// With no data source, the previous snapshot is kept. Column 0 is read as the name and
        /// column 1 as the checked flag through Convert.ToBoolean.
        /// </summary>
        private void GetChekedItems()
        {
            if (GridControl.DataSource == null) return;
            m_chekedItems = new List<string>();
            foreach (DataRow row in ((DataTable)GridControl.DataSource).Rows)
            {
                if(Convert.ToBoolean(row[1])) m_chekedItems.Add(row[0].ToString());
            }
        }

        /// <summary>
        /// Only used in DataBase mode. btnDelete, btnMark and btnUnmark stay visible, and Delete
        /// routes to DeleteDesktopBase in that mode.
        /// </summary>
        private void HideElementsToolbar()
        {
            ToolbarsManager.Tools["btnCreate"].SharedProps.Visible = false;
            ToolbarsManager.Tools["pmTools"].SharedProps.Visible = false;
            ToolbarsManager.Tools["btnRefresh"].SharedProps.Visible = false;
            ToolbarsManager.Tools["btnCopy"].SharedProps.Visible = false;
            ToolbarsManager.Tools["btnEdit"].SharedProps.Visible = false;
            ToolbarsManager.Tools["btnLock"].SharedProps.Visible = false;
            ToolbarsManager.Tools["btnGetFromBase"].SharedProps.Visible = false;
            ToolbarsManager.Tools["btnSaveBase"].SharedProps.Visible = false;
            ToolbarsManager.Tools["btnSaveBaseUsers"].SharedProps.Visible = false;
        }

        /// <summary>
        /// Runs when the application's main form closes. A failed save is only logged, so the error
        /// does not stop the closing sequence.
        /// </summary>
        private void OnMainFormAfterClosing(object sender, ClosingEventArgs e)
        {
            try
            {
                DesktopSettings.Save();
            }
            catch (Exception exc)
            {
                ErrorHelper.LogError("Ошибка при сохранении рабочих столов", exc);
            }
        }
        #endregion

        #region ToolBar

        /// <summary>
        /// With zero rows, the row-dependent tools are disabled; otherwise they are enabled.
        /// TestCheckedRows then refines btnSaveBaseUsers.
        /// </summary>
        private void EnableToolbar()
        {
            if (GridControl.Rows.Count == 0)
            {
                ToolbarsManager.Tools["btnCopy"].SharedProps.Enabled = false;
                ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
                ToolbarsManager.Tools["btnEdit"].SharedProps.Enabled = false;
                ToolbarsManager.Tools["btnLock"].SharedProps.Enabled = false;
                ToolbarsManager.Tools["btnSaveBase"].SharedProps.Enabled = false;
                ToolbarsManager.Tools["btnSaveBaseUsers"].SharedProps.Enabled = false;
                ToolbarsManager.Tools["btnExport"].SharedProps.Enabled = false;
            }
            else
            {
                ToolbarsManager.Tools["btnCopy"].SharedProps.Enabled = true;
                ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = true;
                ToolbarsManager.Tools["btnEdit"].SharedProps.Enabled = true;
                ToolbarsManager.Tools["btnLock"].SharedProps.Enabled = true;
                ToolbarsManager.Tools["btnSaveBase"].SharedProps.Enabled = true;
                ToolbarsManager.Tools["btnSaveBaseUsers"].SharedProps.Enabled = true;
                ToolbarsManager.Tools["btnExport"].SharedProps.Enabled = true;
            }
            TestCheckedRows();
        }

        private void UltraToolbarsManagerToolClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Local desktops are files deleted here. Database desktops are passed as link ids to the
        /// listener.
        /// </summary>
        private void Delete()
        {
            switch (m_viewState.Mode)
            {
                case WorkMode.View:
                    DeleteDesktopLocal();
                    break;
                case WorkMode.DataBase:
                    DeleteDesktopBase();
                    break;
            }
        }

        /// <summary>
        /// Asks once, using singular or plural wording by count. Each name has its own try block,
        /// so one failed delete does not stop the others. A missing file is skipped without an
        /// event. The Delete event is raised only after File.Delete succeeds, and all failures are
        /// reported in one message.
        /// </summary>
        private void DeleteDesktopLocal()
        {
            List<string> names = GetNameDesktop();

            if (names.Count == 0) return;
            if (ChooseBox.Show(string.Format("Вы действительно хотите удалить {0}?", names.Count != 1 ? "рабочие столы" : "рабочий стол"), "Управление рабочими столами", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
            {
                StringBuilder resultMessageSb = new StringBuilder("Ошибка при удалении рабочего стола");
                bool error = false;
                foreach (string name in names)
                {
                    try
                    {
                        if (File.Exists(Path.Combine(DesktopSettings.DesktopPath, name) + ".desktop"))
                        {
                            File.Delete(Path.Combine(DesktopSettings.DesktopPath, name) + ".desktop");
                            if (OperationDesktopList != null) OperationDesktopList(this, new DesktopListEventArgs(DesktopListEnum.OperationDesktop) { DesktopEventArgs = new DesktopEventArgs(DesktopEnum.Delete, name) });

                        }
                    }
                    catch (Exception ex)
                    {
                        resultMessageSb.AppendLine(string.Format("- {0}", ex.Message));
                        error = true;
                    }
                }
                if (error)
                {
                    ChooseBox.Show(resultMessageSb.ToString(), "Управление рабочими столами", ChooseBoxButtons.OK, ChooseIcons.Error);
                }
            }
        }

        /// <summary>
        /// Touches no file. It sends SetDatabaseState with the integer links of the checked rows,
        /// and the listener applies the change.
        /// </summary>
        private void DeleteDesktopBase()
        {
            if (OperationDesktopList != null) OperationDesktopList(this, new DesktopListEventArgs(DesktopListEnum.SetDatabaseState) { OutcomeInfo = OutcomeInfo, Links = GetLinkDesktop() });
        }

        /// <summary>
        /// Works on the first checked name only. The "(системный)" suffix is cut off and added back
        /// after a space. For example, "Office(системный)" gives NewName "Office (системный)",
        /// while "Office" stays "Office" after Trim. A name made only of the suffix returns early.
        /// The rename itself is left to the OperationDesktop listener.
        /// </summary>
        public void Edit()
        {
            string namePath = GetNameDesktop()[0];

            if (string.IsNullOrEmpty(namePath)) return;

            string filePath = Path.Combine(DesktopSettings.DesktopPath, namePath + ".desktop");

            if (File.Exists(filePath))
            {
                try
                {
                    string locked = "";
                    string name = namePath;
                    if (namePath.EndsWith("(системный)"))
                    {
                        name = namePath.Remove(namePath.Length - "(системный)".Length);
                        locked = "(системный)";
                    }
                    if (string.IsNullOrEmpty(name)) return;
                    name = string.Format("{0}{1}", name, " " + locked).Trim();
                    if (OperationDesktop != null) OperationDesktop(this, new DesktopEventArgs(DesktopEnum.Edit, namePath) { NewName = name, OutcomeInfo = OutcomeInfo });
                }
                catch (Exception ex)
                {
                    ErrorHelper.ShowAndLogError("Рабочий стол", "Не удалось переименовать рабочий стол", ex);
                }
            }
        }

        /// <summary>
        /// An empty SelectedPath, as after closing the dialog without choosing, ends the export.
        /// Each checked file is copied under the same name. File.Copy without overwrite throws if
        /// the target exists, and that becomes one line of the error report.
        /// </summary>
        private void Export()
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            folderDlg.Description = "Выберите директорию для выгрузки.";

            folderDlg.ShowDialog();

            if (string.IsNullOrEmpty(folderDlg.SelectedPath)) return;

            List<string> namesPath = GridUtils.GetCheckedLinks(GridControl, m_viewState.CloseCode);

            StringBuilder resultMessageSb = new StringBuilder("Не удалось экспортировать рабочий стол"); 
            resultMessageSb.AppendLine(" "); resultMessageSb.AppendLine(" ");

            bool error = false;
            foreach (string namePath in namesPath)
            {
                try
                {
                    File.Copy(Path.Combine(DesktopSettings.DesktopPath, namePath) + ".desktop", Path.Combine(folderDlg.SelectedPath, namePath) + ".desktop");
                }
                catch (Exception ex)
                {
                    resultMessageSb.AppendLine("- " + ex.Message);
                    error = true;
                }
            }
            if(error)
            {
                ChooseBox.Show(resultMessageSb.ToString(), "Управление рабочими столами", ChooseBoxButtons.OK, ChooseIcons.Error);
            }
            else
            {
                ChooseBox.Show("Экспорт успешно завершен!", "Управление рабочими столами", ChooseBoxButtons.OK, ChooseIcons.Ok);
            }
        }

        /// <summary>
        /// Each chosen file is copied into DesktopPath under its own file name. Any copy failure is
        /// reported as "already exists" and the file is queued for replacement. If the user answers
        /// Yes, Copy with replace deletes the target first. Only the messages from failed
        /// replacements are shown; otherwise the success text is shown. An empty FileNames list
        /// ends the import.
        /// </summary>
        private void Import()
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = string.Format("Рабочие столы (*{0})|*{0}|Все файлы(*.*)|*.*", ".desktop");

            openFileDlg.ShowDialog();

            string[] fileNames = openFileDlg.FileNames;

            if (fileNames.Length == 0) return;

            StringBuilder resultMessageSb = new StringBuilder("Не удалось импортировать рабочий стол");
            resultMessageSb.AppendLine(" "); resultMessageSb.AppendLine(" ");

            bool error = false;
            List<string> ovverideFiles = new List<string>();
            foreach(string file in fileNames)
            {
                try
                {
                    File.Copy(file, Path.Combine(DesktopSettings.DesktopPath, Path.GetFileName(file)));
                }
                catch
                {
                    ovverideFiles.Add(file);
                    resultMessageSb.AppendLine(string.Format("- Рабочий стол \"{0}\" уже существует.", Path.GetFileNameWithoutExtension(file)));
                    error = true;
                }
            }
            if(error)
            {
                resultMessageSb.AppendLine(" ");
                resultMessageSb.AppendLine("Хотите их заменить?");
                if (ChooseBox.Show(resultMessageSb.ToString(), "Управление рабочими столами", ChooseBoxButtons.YesNo, ChooseIcons.Error) == ChooseBoxDialogResult.Yes)
                {
                    resultMessageSb = new StringBuilder();
                    foreach (string file in ovverideFiles)
                    {
                        string error1;
                        Copy(file, Path.Combine(DesktopSettings.DesktopPath, Path.GetFileName(file)), true, out error1);
                        if (!string.IsNullOrEmpty(error1)) resultMessageSb.AppendLine(string.Format("- {0}", error1));
                    }
                    ChooseBox.Show(!string.IsNullOrEmpty(resultMessageSb.ToString()) ? resultMessageSb.ToString() : "Импорт успешно завершен!", "Управление рабочими столами", ChooseBoxButtons.OK, ChooseIcons.Error);
                }
            }
            else
            {
                ChooseBox.Show("Импорт успешно завершен!", "Управление рабочими столами", ChooseBoxButtons.OK, ChooseIcons.Error);
            }

        }

        /// <summary>
        /// With replace set, an existing target is deleted and then copied over. Without it, an
        /// existing target is skipped and no error is set. Any exception becomes the error text,
        /// and an empty string means success.
        /// </summary>
        private static void Copy(string sourceFileName, string destFileName, bool replace, out string error)
        {
            error = "";
            try
            {
                if (replace)
                {
                    if (File.Exists(destFileName)) File.Delete(destFileName);
                    File.Copy(sourceFileName, destFileName);
                }
                else
                {
                    if (!File.Exists(destFileName)) File.Copy(sourceFileName, destFileName);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }


        }

        #endregion
        #endregion

        #region Events
        /// <summary>
        /// The range is 20 to 40 pixels with both ends excluded. For example, X = 25 gives true,
        /// while X = 20 or X = 40 gives false.
        /// </summary>
        private void GridMouseClick(object sender, MonoMouseEventArgs e)
        {
            int pinX = 20;
            m_drawpin = !(e.X <= pinX || e.X >= pinX + 20);
        }
        /// <summary>
        /// Double-clicking selects the checked rows, not necessarily the row that was clicked.
        /// </summary>
        private void GridDictionaryDoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
        {
           SelectedRow();
        }

        private void GridDictionaryKeyPress(object sender, MonoKeyPressEventArgs e)
        {
            // A KeyChar of '\r' is the Enter key, which selects the checked rows just like a
            // double-click.
            if (e.KeyChar == '\r')
            {
               SelectedRow();
            }
        }

        private void m_grid_AfterRowActivate(object sender, EventArgs e)
        {
            // Skipped until the first bind has completed, so activations raised while DrawDesktop
            // binds leave the toolbar as it is.
            if(m_isBinding)TestCheckedRows();
        }

        /// <summary>
        /// Re-evaluates btnSaveBaseUsers whenever a cell value changes, such as a check box being
        /// toggled.
        /// </summary>
        private void m_grid_AfterCellUpdate(object sender, MonoCellEventArgs e)
        {
            TestCheckedRows();
        }
        #endregion

        /// <summary>
        /// The settings dialog is disposed when it closes. Refresh is then raised whatever the
        /// dialog returned.
        /// </summary>
        private void OpenSettings()
        {
            using (FormDesktopSettings desktopSettingsLink = new FormDesktopSettings())
            {
                desktopSettingsLink.ShowDialog();
            }

            if (OperationDesktop != null) OperationDesktop(this, new DesktopEventArgs(DesktopEnum.Refresh));
        }

        /// <summary>
        /// btnSaveBaseUsers and btnLock are shown only to a general admin. HideElementsToolbar may
        /// hide them again afterwards. The grid handlers are attached here, not in
        /// InitializeComponent.
        /// </summary>
        private void Initialize()
        {
            Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("desktop");

            GridUtils.ConfigureLite(GridControl);
            ToolbarsManager.Tools["btnSaveBaseUsers"].SharedProps.Visible = ApplicationContext.Current.ConnectionSettings.UserIsGeneralAdmin;
            ToolbarsManager.Tools["btnLock"].SharedProps.Visible = ApplicationContext.Current.ConnectionSettings.UserIsGeneralAdmin;
            GridControl.MouseClick += GridMouseClick;
            GridControl.KeyPress += GridDictionaryKeyPress;
            GridControl.AfterRowActivate += m_grid_AfterRowActivate;
            GridControl.DoubleClickRow += GridDictionaryDoubleClickRow;

            StartPosition = MonoFormStartPosition.CenterParent;
        }

        /// <summary>
        /// Images are looked up by resource key for each tool key. These tool keys must match the
        /// ones created in InitializeComponent.
        /// </summary>
        private void InitializeToolbar()
        {
            ToolbarsManager.Tools["btnCreate"].Image = ResourceProvider.ResourceProvider.LoadImage("new");
            ToolbarsManager.Tools["btnDelete"].Image = ResourceProvider.ResourceProvider.LoadImage("delete");
            ToolbarsManager.Tools["btnEdit"].Image = ResourceProvider.ResourceProvider.LoadImage("edit");
            ToolbarsManager.Tools["btnMark"].Image = ResourceProvider.ResourceProvider.LoadImage("galka");
            ToolbarsManager.Tools["btnUnmark"].Image = ResourceProvider.ResourceProvider.LoadImage("unmark");
            ToolbarsManager.Tools["pmTools"].Image = ResourceProvider.ResourceProvider.LoadImage("methods");
            ToolbarsManager.Tools["btnProperty"].Image = ResourceProvider.ResourceProvider.LoadImage("settings");
            ToolbarsManager.Tools["btnCopy"].Image = ResourceProvider.ResourceProvider.LoadImage("copy");
            ToolbarsManager.Tools["btnLock"].Image = ResourceProvider.ResourceProvider.LoadImage("lock");
            ToolbarsManager.Tools["btnSaveBase"].Image = ResourceProvider.ResourceProvider.LoadImage("save_to_server");
            ToolbarsManager.Tools["btnSaveBaseUsers"].Image = ResourceProvider.ResourceProvider.LoadImage("save_to_server_user");
            ToolbarsManager.Tools["btnGetFromBase"].Image = ResourceProvider.ResourceProvider.LoadImage("database_refresh");
        }

        #region Обновление

        /// <summary>
        /// Unsubscribing keeps the application from calling into this closed form. Clearing
        /// DefaultDesktop makes the next DrawDefaultDesktop fall back to LastDesktop. Nulling the
        /// worker tells its completion handler not to start another wait.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            SmartApplication.Instance.AfterClosing -= OnMainFormAfterClosing;
            DesktopSettings.InstanceDesktop.DefaultDesktop = "";
            if (m_backgroundWorker != null) m_backgroundWorker.Dispose();
            m_backgroundWorker = null;
            base.OnClosing(e);
        }

        #endregion

        /// <summary>
        /// Carries list-level requests: SelectDesktop, Refresh, OperationDesktop, SetDatabaseState
        /// and Save.
        /// </summary>
        public event EventHandler<DesktopListEventArgs> OperationDesktopList;
        /// <summary>
        /// Carries requests about a single desktop, such as Edit with a NewName, or Refresh after
        /// the settings dialog.
        /// </summary>
        public event EventHandler<DesktopEventArgs> OperationDesktop;

        #region Обработчики событий

        /// <summary>
        /// In View mode this opens the checked desktops. In DataBase mode it maps each row checked
        /// in "~CHK_M" from its CloseCode value to its "Название" value. Hashtable.Add throws if
        /// two rows share a key. Save is sent with both that map and the link ids.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            switch (m_viewState.Mode)
            {
                case WorkMode.View:
                    SelectedRow();
                    break;
                case WorkMode.DataBase:
                    List<MonoGridRow> rows = GridUtils.GetCheckedRows(GridControl, "~CHK_M", true);

                    Hashtable h = new Hashtable();

                    foreach (MonoGridRow row in rows)
                    {
                        h.Add(row.Cells[m_viewState.CloseCode].Value, row.Cells["Название"].Value);
                    }

                    if (OperationDesktopList != null) OperationDesktopList(this,
                                         new DesktopListEventArgs(DesktopListEnum.Save)
                                             {
                                                 OutcomeInfo = OutcomeInfo,
                                                 Links = GetLinkDesktop(),
                                                 SelectedLinks = h
                                             });
                    break;
            }
        }
        #endregion

        /// <summary>
        /// btnCancel also has DialogResult set to Cancel, so closing here ends the dialog with that
        /// result.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Worker

        /// <summary>
        /// Each run waits for one file-system change. The completion handler re-arms it, which
        /// makes the watch continuous until OnClosing sets the field to null.
        /// </summary>
        private void Worker()
        {
            m_backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            m_backgroundWorker.DoWork += BackgroundWorkerDoWork;
            m_backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            m_backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Each detected change snapshots the check marks, asks the listener to refresh, and starts
        /// the next wait. A null field means the form has closed, and the loop stops.
        /// </summary>
        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_backgroundWorker != null)
            {

                RefreshList();
                m_backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// A new watcher is made for each run and filtered to "*.desktop". WaitForChanged blocks
        /// until one file of that kind is created, deleted or renamed. Changes to a file's content
        /// are not watched, and the run ends after the first matching event.
        /// </summary>
        private static void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            using (FileSystemWatcher watcher = new FileSystemWatcher())
            {
                watcher.Path = DesktopSettings.DesktopPath;
                watcher.Filter = string.Format("*{0}", ".desktop");
                watcher.EnableRaisingEvents = true;
                watcher.WaitForChanged(WatcherChangeTypes.Created | WatcherChangeTypes.Deleted | WatcherChangeTypes.Renamed);
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container, including the toolbars manager, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The key given to each ButtonTool is the key the rest of the class looks up through
        /// ToolbarsManager.Tools. Renaming a key here breaks those lookups, including the image,
        /// visibility and enabled settings.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            Toolbar toolbarMain = new Toolbar("main");
            ButtonTool mainBtnCreate = new ButtonTool("btnCreate");
            ButtonTool mainBtnDelete = new ButtonTool("btnDelete");
            ButtonTool mainBtnEdit = new ButtonTool("btnEdit");
            ButtonTool mainBtnCopy = new ButtonTool("btnCopy");
            ButtonTool mainBtnLock = new ButtonTool("btnLock");
            ButtonTool mainBtnMark = new ButtonTool("btnMark");
            ButtonTool mainBtnUnmark = new ButtonTool("btnUnmark");
            ButtonTool mainBtnGetFromBase = new ButtonTool("btnGetFromBase");
            ButtonTool mainBtnSaveBase = new ButtonTool("btnSaveBase");
            ButtonTool mainBtnSaveBaseUsers = new ButtonTool("btnSaveBaseUsers");
            PopupMenuTool mainPmTools = new PopupMenuTool("pmTools");
            ButtonTool btnCreate = new ButtonTool("btnCreate");
            ButtonTool btnDelete = new ButtonTool("btnDelete");
            ButtonTool btnEdit = new ButtonTool("btnEdit");
            PopupMenuTool pmTools = new PopupMenuTool("pmTools");
            ButtonTool pmToolsBtnImport = new ButtonTool("btnImport");
            ButtonTool pmToolsBtnExport = new ButtonTool("btnExport");
            ButtonTool pmToolsBtnProperty = new ButtonTool("btnProperty");
            PopupMenuTool btnImportExport = new PopupMenuTool("btnImportExport");
            ButtonTool btnImport = new ButtonTool("btnImport");
            ButtonTool btnExport = new ButtonTool("btnExport");
            ButtonTool btnMark = new ButtonTool("btnMark");
            ButtonTool btnUnmark = new ButtonTool("btnUnmark");
            ButtonTool btnRefresh = new ButtonTool("btnRefresh");
            ButtonTool btnProperty = new ButtonTool("btnProperty");
            ButtonTool btnImportFromBase = new ButtonTool("btnImportFromBase");
            ButtonTool btnExportToBase = new ButtonTool("btnExportToBase");
            ButtonTool separatorTool = new ButtonTool("-");
            ButtonTool textBoxTool1 = new ButtonTool("TextBoxTool1");
            ButtonTool labelTool1 = new ButtonTool("LabelTool1");
            PopupMenuTool pmImport = new PopupMenuTool("pmImport");
            ButtonTool pmImportBtnImportFromBase = new ButtonTool("btnImportFromBase");
            PopupMenuTool pmExport = new PopupMenuTool("pmExport");
            ButtonTool pmExportBtnExportToBase = new ButtonTool("btnExportToBase");
            ButtonTool pmExportBtnSendUsers = new ButtonTool("btnSendUsers");
            ButtonTool btnSendUsers = new ButtonTool("btnSendUsers");
            ButtonTool btnCopy = new ButtonTool("btnCopy");
            ButtonTool btnLock = new ButtonTool("btnLock");
            ButtonTool btnSaveBase = new ButtonTool("btnSaveBase");
            ButtonTool btnSaveBaseUsers = new ButtonTool("btnSaveBaseUsers");
            ButtonTool btnGetFromBase = new ButtonTool("btnGetFromBase");
            ButtonTool buttonTool1 = new ButtonTool("ButtonTool1");
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DesktopListView));
            btnCancel = new MonoButton();
            utmDesktopList = new ToolbarsManager(components);
            _BaseForm_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            btnOK = new MonoButton();
            ksPanel1 = new KSPanel();
            gridDictionary = new MonoGridControl();
            ((ISupportInitialize)utmDesktopList).BeginInit();
            ksPanel1.SuspendLayout();
            ((ISupportInitialize)gridDictionary).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnCancel.DialogResult = MonoDialogResult.Cancel;
            btnCancel.Location = new Point(422, 211);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Отмена";
            btnCancel.Click += btnCancel_Click;
            // 
            // utmDesktopList
            // 
            toolbarMain.Tools.AddRange(new ToolBase[] { mainBtnCreate, mainBtnDelete, mainBtnEdit, mainBtnCopy, mainBtnLock, mainBtnMark, mainBtnUnmark, mainBtnGetFromBase, mainBtnSaveBase, mainBtnSaveBaseUsers });
            utmDesktopList.Toolbars.Add(toolbarMain);
            btnCreate.SharedProps.Caption = "Новый";
            btnCreate.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            btnDelete.SharedProps.Caption = "Удалить";
            btnDelete.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            btnEdit.SharedProps.Caption = "Переименовать";
            btnEdit.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            pmTools.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyInMenus;
            pmTools.SharedProps.ToolTipText = "Инструменты";
            pmTools.Tools.AddRange(new ToolBase[] { pmToolsBtnImport, pmToolsBtnExport, pmToolsBtnProperty });
            btnImportExport.SharedProps.Caption = "Импорт и Экспорт";
            btnImport.SharedProps.Caption = "Импорт...";
            btnExport.SharedProps.Caption = "Экспорт...";
            btnMark.SharedProps.Caption = "Выделить";
            btnMark.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            btnUnmark.SharedProps.Caption = "Снять выделение";
            btnRefresh.SharedProps.Caption = "Обновить (Ctrl+R)";
            btnProperty.SharedProps.Caption = "Настройки...";
            btnProperty.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyInMenus;
            btnImportFromBase.SharedProps.Caption = "Из базы...";
            btnExportToBase.SharedProps.Caption = "В базу";
            separatorTool.SharedProps.Caption = "-";
            textBoxTool1.SharedProps.Caption = "-";
            labelTool1.SharedProps.Caption = "-";
            labelTool1.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            pmImport.SharedProps.Caption = "Импорт";
            pmImport.Tools.AddRange(new ToolBase[] { pmImportBtnImportFromBase });
            pmExport.SharedProps.Caption = "Экспорт";
            pmExport.Tools.AddRange(new ToolBase[] { pmExportBtnExportToBase, pmExportBtnSendUsers });
            btnSendUsers.SharedProps.Caption = "Пользователям...";
            btnCopy.SharedProps.Caption = "Копировать";
            btnLock.SharedProps.Caption = "Системный";
            btnSaveBase.SharedProps.Caption = "Сохранить в базу";
            btnSaveBaseUsers.SharedProps.Caption = "Назначить пользователям";
            btnGetFromBase.SharedProps.Caption = "Загрузить из базы";
            buttonTool1.SharedProps.Caption = "ButtonTool1";
            utmDesktopList.Tools.AddRange(new ToolBase[] { btnCreate, btnDelete, btnEdit, pmTools, btnImportExport, btnImport, btnExport, btnMark, btnUnmark, btnRefresh, btnProperty, btnImportFromBase, btnExportToBase, separatorTool, textBoxTool1, labelTool1, pmImport, pmExport, btnSendUsers, btnCopy, btnLock, btnSaveBase, btnSaveBaseUsers, btnGetFromBase, buttonTool1 });
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            _BaseForm_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _BaseForm_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            _BaseForm_Toolbars_Dock_Area_Top.Size = new Size(509, 27);
            _BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = utmDesktopList;
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            _BaseForm_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Bottom.Location = new Point(0, 273);
            _BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            _BaseForm_Toolbars_Dock_Area_Bottom.Size = new Size(509, 0);
            _BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = utmDesktopList;
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            _BaseForm_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _BaseForm_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Left.Location = new Point(0, 27);
            _BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            _BaseForm_Toolbars_Dock_Area_Left.Size = new Size(0, 246);
            _BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = utmDesktopList;
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            _BaseForm_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _BaseForm_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Right.Location = new Point(509, 27);
            _BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            _BaseForm_Toolbars_Dock_Area_Right.Size = new Size(0, 246);
            _BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = utmDesktopList;
            // 
            // btnOK
            // 
            btnOK.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnOK.DialogResult = MonoDialogResult.OK;
            btnOK.Location = new Point(341, 211);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 4;
            btnOK.Text = "Открыть";
            btnOK.Click += btnOK_Click;
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(btnCancel);
            ksPanel1.Controls.Add(btnOK);
            ksPanel1.Controls.Add(gridDictionary);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new Point(0, 27);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(509, 246);
            ksPanel1.TabIndex = 9;
            // 
            // gridDictionary
            // 
            gridDictionary.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            gridDictionary.Location = new Point(0, 0);
            gridDictionary.Name = "gridDictionary";
            gridDictionary.Size = new Size(509, 202);
            gridDictionary.TabIndex = 3;
            gridDictionary.Text = "ultraGrid1";
            // 
            // DesktopListView
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Caption = "Менеджер рабочих столов";
            Size = new Size(509, 273);
            Controls.Add(ksPanel1);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Left);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Right);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Bottom);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Top);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "DesktopListView";
            Text = "Менеджер рабочих столов";
            Load += DesktopListView_Load;
            ((ISupportInitialize)utmDesktopList).EndInit();
            ksPanel1.ResumeLayout(false);
            ((ISupportInitialize)gridDictionary).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
