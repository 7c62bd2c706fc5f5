/*
 * Shows SQL commands raised by DataProvider's static BeforeExecuteQuery event in a text editor,
 * appending a header line, a connection line and the command text for each query. Start subscribes
 * the handler and Pause unsubscribes it, and each also swaps which of the Start/Pause buttons is
 * enabled. Closing the view pauses and copies the log into the static m_rtf, and ShowView puts it
 * back, so the log outlives a single window. When the app-server setting is on, ShowView shows a
 * fixed notice instead of the log. The toolbar can also save the log to a file or clear it.
 */
namespace Allabex.Core.MonoViews.DebugTools
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Text;
    using Allabex.Core.Configuration;
    using Allabex.Core.Data.Client;
    using Allabex.Core.DomainObjects.Nodes;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Dialogs;
    using Allabex.Core.MonoControls.MonoGtkEditors;
    using Allabex.Core.MonoControls.ToolBar;
    using Allabex.Core.MonoViews.Abstract;
    using Allabex.Core.MonoViews.Utils;
    using static Allabex.Core.Multithreading.SynchronizationContexts;
    using Allabex.Core.ResourceProvider;
    using Allabex.Core.Tree;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.ViewStates;

    public class SqlTracerView : UI.Abstract.SingletonView<SqlTracerView>, IToolbarForm
    {
        /// <summary>
        /// Log text kept between showings of the view; static, so it is shared by every instance
        /// and survives the form closing.
        /// </summary>
        private static string m_rtf;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private MonoTextEditor eteExpr;
        private IContainer components = null;

        public SqlTracerView()
        {
            this.InitializeComponent();

            this.Icon = ResourceProvider.LoadIconFromImage("sql");

            ToolbarUtils.Configure(this.ultraToolbarsManager1);

            // The keys looked up here must match the ButtonTool keys created in
            // InitializeComponent.
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnSave"].Image = ResourceProvider.LoadImage("save");
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnSearch"].Image = ResourceProvider.LoadImage("search");
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnClear"].Image = ResourceProvider.LoadImage("clean");
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnStart"].Image = ResourceProvider.LoadImage("start");
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnPause"].Image = ResourceProvider.LoadImage("pause");

            this.ultraToolbarsManager1.ToolClick += new ToolClickEventHandler(this.FormSqlTracer_ToolClick);
        }

        /// <summary>
        /// Exposes the view's toolbar manager through IToolbarForm.
        /// </summary>
        public Allabex.Core.MonoControls.ToolBar.ToolbarsManager ToolbarsManager
        {
            get
            {
                return this.ultraToolbarsManager1;
            }
        }

        private void FormSqlTracer_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "btnSave":
                    {
                        using (SaveFileDialog dialog = new SaveFileDialog())
                        {
                            dialog.Filter = "SQL scripts|*.sql";
                            if (dialog.ShowDialog(this) == MonoDialogResult.OK)
                            {
                                // The editor text is encoded with code page 1251, so characters
                                // that page lacks are replaced by the encoding's fallback
                                // character in the file.
                                File.WriteAllBytes(dialog.FileName, Encoding.GetEncoding(1251).GetBytes(this.eteExpr.Text));
                            }
                        }

                        return;
                    }

                case "btnSearch":
                    return;

                case "btnClear":
                    this.Clear();
                    return;

                case "btnStart":
                    this.Start();
                    return;

                case "btnPause":
                    this.Pause();
                    return;
            }
        }

        /// <summary>
        /// Empties both the editor and the stored copy, so reopening the view does not bring the
        /// old log back.
        /// </summary>
        private void Clear()
        {
            this.eteExpr.Text = string.Empty;
            m_rtf = string.Empty;
        }

        public override void ShowView(IViewState viewState)
        {
            // Tracing starts whenever the view is shown, including in app-server mode.
            this.Start();

            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
            {
                this.eteExpr.Text = "Не доступен при использовании сервера приложений";
            }
            else
            {
                this.eteExpr.Text = m_rtf;
            }

            base.ShowView(viewState);
        }

        public override void Draw(IViewState viewState)
        {
            base.Draw(viewState);
            this.MoveTab();
        }

        private void MoveTab()
        {
        }

        protected override void OnFormViewClosing(object sender, Allabex.Core.MonoControls.MonoFormClosingEventArgs e)
        {
            // Unsubscribing first stops queries arriving after this point from writing into a
            // closing form.
            this.Pause();
            m_rtf = this.eteExpr.Text;

            base.OnFormViewClosing(sender, e);
        }

        private void Start()
        {
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnStart"].SharedProps.Enabled = false;
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnPause"].SharedProps.Enabled = true;

            // Removing before adding leaves at most one subscription, even though both ShowView
            // and the Start button call this method.
            DataProvider.BeforeExecuteQuery -= this.OnBeforeExecuteQuery;
            DataProvider.BeforeExecuteQuery += this.OnBeforeExecuteQuery;
        }

        private void Pause()
        {
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnStart"].SharedProps.Enabled = true;
            this.ultraToolbarsManager1.Toolbars[0].Tools["btnPause"].SharedProps.Enabled = false;

            DataProvider.BeforeExecuteQuery -= this.OnBeforeExecuteQuery;
        }

        /// <summary>
        /// Raised by DataProvider for each query while subscribed, and possibly from a worker
        /// thread, so the editor is only touched through the main-thread context.
        /// </summary>
        private void OnBeforeExecuteQuery(object sender, BaseQueryEventArgs e)
        {
            try
            {
                // Send waits for the delegate to finish on the main thread, so entries are
                // appended in the order the events arrive.
                MainThreadSynchronizationContext.Send(c =>
                {
                    // Skips the write when the singleton instance is no longer set.
                    if (Instance == null) return;

                    // The editor is read-only to the user and is unlocked only while text is
                    // appended; the finally block locks it again even if an append throws.
                    this.eteExpr.ReadOnly = false;
                    try
                    {
                        // Header line per query, e.g. "----- [2020-01-02 13:45:07.123]  Title".
                        // The command text follows, ending with a line break.
                        string rtf = string.Format("----- [{0}]  {1}\r\n", e.BeginTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), e.Title);
                        this.eteExpr.Text += rtf;
                        // Connection line, e.g. "----- srv.db - user (app)" for server srv,
                        // database db, user user and application app.
                        string options = string.Format("----- {0}.{1} - {2} ({3})\r\n", e.Server, e.DataBase, e.UserName, e.AppName);
                        this.eteExpr.Text += options;
                        this.eteExpr.Text += e.CommandText + "\r\n";
                    }
                    finally
                    {
                        this.eteExpr.ReadOnly = true;
                    }
                }, null);
            }
            catch (OutOfMemoryException)
            {
                this.Clear();
            }
            catch (Exception ex)
            {
                ErrorHelper.LogError("Трейс скл-запроса", ex);
                try
                {
                    this.eteExpr.ReadOnly = false;
                    // Inserting at Text.Length appends the error message to the end of the log.
                    this.eteExpr.Text = this.eteExpr.Text.Insert(this.eteExpr.Text.Length, String.Format("----- Ошибка при логировании запроса\r\n-- {0}\r\n\r\n", ex.Message));
                }
                catch (Exception)
                {
                }
                finally
                {
                    this.eteExpr.ReadOnly = true;
                }
            }
        }

        public bool IsEnabledTool(INode<INavigationItem> node)
        {
            // Every toolbar tool is reported as enabled whatever node is selected.
            return true;
        }

        /// <summary>
        /// components holds the toolbar manager, so disposing it also releases the toolbars.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            Allabex.Core.MonoControls.ToolBar.Toolbar ultraToolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnStart");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnPause");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool3 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSave");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool4 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSearch");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool5 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnClear");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool6 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSave");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool7 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnClear");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool8 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSearch");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool9 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnStart");
            Allabex.Core.MonoControls.ToolBar.ButtonTool ultraToolbarTool10 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnPause");
            this._BaseForm_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._BaseForm_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.eteExpr = new MonoTextEditor();

            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 235);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            ultraToolbarTool3.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            ultraToolbarTool1,
            ultraToolbarTool2,
            ultraToolbarTool3,
            ultraToolbarTool4,
            ultraToolbarTool5});
            this.ultraToolbarsManager1.Toolbars.AddRange(new Allabex.Core.MonoControls.ToolBar.Toolbar[] {
            ultraToolbar1});
            ultraToolbarTool6.SharedProps.Caption = "Сохранить";
            ultraToolbarTool7.SharedProps.Caption = "Очистить";
            ultraToolbarTool8.SharedProps.Caption = "Поиск";
            ultraToolbarTool8.SharedProps.Shortcut = Allabex.Core.MonoControls.Shortcut.CtrlF;
            ultraToolbarTool9.SharedProps.Caption = "Старт";
            ultraToolbarTool10.SharedProps.Caption = "Пауза";
            this.ultraToolbarsManager1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            ultraToolbarTool6,
            ultraToolbarTool7,
            ultraToolbarTool8,
            ultraToolbarTool9,
            ultraToolbarTool10});
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(284, 27);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 235);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(284, 27);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 262);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(284, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // eteExpr
            // 
            this.eteExpr.Dock = MonoDockStyle.Fill;
            this.eteExpr.Location = new System.Drawing.Point(0, 27);
            this.eteExpr.Name = "eteExpr";
            this.eteExpr.Size = new System.Drawing.Size(284, 235);
            this.eteExpr.TabIndex = 12;
            this.eteExpr.Multiline = true;

            // 
            // SqlTracerView
            //

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.eteExpr);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.Name = "SqlTracerView";
            this.Text = "Трассировщик";
        }
    }
}
