/*
 * Shows a grid of long-running commands bound from the current outcome's relational data, with an
 * embedded toolbar view and a status bar around it. EmbedToolbarView must run before the form
 * loads, because OnLoad only wires toolbar clicks and loads the toolbar profile when a toolbar
 * view is already present. Draw binds the data once, and RefreshView rebinds it while keeping the
 * active row position and the checked IDs. Toolbar clicks and row double-clicks first copy the
 * grid's "ID" values into ActiveLink and CheckedLinks, then raise ToolClick or StatusOpen, so
 * handlers read that state. Closing the form unhooks, closes and disposes the toolbar view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Allabex.Core.Controllers;
using Allabex.Core.Controllers.Filters;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Properties;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Core.MonoViews.UI
{
	/// <summary>
	/// Базовый вид с гридом
	/// </summary>
	public class LongCommandsAdminView : NestedFormView
		, ILongCommandsAdminView
			, IMonoStatusBar
	{ 
		/// <summary>
		/// Key under which the toolbar layout is loaded in OnLoad and saved in SaveProfile, so both
		/// calls work on the same stored profile.
		/// </summary>
		private const string PROFILE_KEY = "LongCommandsList";

		#region Controls
		private KSPanel ksPanel1;
		private ToolbarsManager ultraToolbarsManager1;
		private ToolbarsDockArea _LongCommandsAdminView_Toolbars_Dock_Area_Left;
		private ToolbarsDockArea _LongCommandsAdminView_Toolbars_Dock_Area_Right;
		private ToolbarsDockArea _LongCommandsAdminView_Toolbars_Dock_Area_Bottom;
		private ToolbarsDockArea _LongCommandsAdminView_Toolbars_Dock_Area_Top;
		/// <summary>
		/// The only data grid; every link lookup reads its "ID" column.
		/// </summary>
		private KSDetailizedGrid ksdgDocList;
        private MonoStatusBar ultraStatusBar1;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Private fields

		/// <summary>
		/// Null until EmbedToolbarView runs and again after the form closes; callers check for null
		/// before using it.
		/// </summary>
		private IToolbarView toolbarView;
		/// <summary>
		/// Holds the "ID" of the active row, read again just before ToolClick or StatusOpen is
		/// raised, so handlers see the row as it was at the click.
		/// </summary>
		private string activeLink;
		/// <summary>
		/// Holds the "ID" values of the checked rows, read again on each toolbar click.
		/// </summary>
		private List<string> checkedLinks;
		private ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs> toolClick;
		private ViewEventHandler<ILongCommandsAdminView, EventArgs> statusOpen;

		#endregion

		#region Properties

		/// <summary>
		/// ToolbarView
		/// </summary>
		public IToolbarView ToolbarView {
            get { return toolbarView; }
		    private set { toolbarView = value; }
		}

		private ToolbarsManager ToolbarsManager
		{
			get
			{
				return this.ultraToolbarsManager1;
			}
		} 

		/// <summary>
		/// Грид
		/// </summary>
		protected KSDetailizedGrid Grid
		{
			get
			{
				return this.ksdgDocList;
			}
		}

		/// <summary>
		/// Строка состояния
		/// </summary>
		public MonoStatusBar StatusBar
		{
			get
			{
				return this.ultraStatusBar1;
			}
		}

		/// <summary>
		/// Активная ссылка
		/// </summary>
		public string ActiveLink
		{
			get
			{
				return this.activeLink;
			}
			set
			{
				this.activeLink = value;
			}
		}

		/// <summary>
		/// Ссылки с выделенными галочками
		/// </summary>
		public List<string> CheckedLinks
		{
			get
			{
				return this.checkedLinks;
			}
			set
			{
				this.checkedLinks = value;
			}
		}

		#endregion

		/// <summary>
		/// Событие изменения параметров представления
		/// </summary>
		public event ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs> ToolClick
		{
			// Lock-free add: builds the combined delegate from the value read, swaps it in only if
			// the field still holds that value, and otherwise retries with the value that was
			// found, so concurrent subscriptions are not lost.
			add
			{
				ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs> old;
				ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs> current = this.toolClick;
				do
				{
					old = current;
					current = System.Threading.Interlocked.CompareExchange<ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs>>(ref this.toolClick, (ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs>)System.Delegate.Combine(old, value), current);
				}
				while ((object)current != (object)old);
			}
			// Same retry loop as add, using Delegate.Remove; removing a handler that is not
			// subscribed leaves the list as it was.
			remove
			{
				ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs> old;
				ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs> current = this.toolClick;
				do
				{
					old = current;
					current = System.Threading.Interlocked.CompareExchange<ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs>>(ref this.toolClick, (ViewEventHandler<ILongCommandsAdminView, ToolbarEventArgs>)System.Delegate.Remove(old, value), current);
				}
				while ((object)current != (object)old);
			}
		}

		/// <summary>
		/// Событие по статусу
		/// </summary>
		public event ViewEventHandler<ILongCommandsAdminView, EventArgs> StatusOpen
		{
			// Same compare-exchange pattern as ToolClick, applied to the StatusOpen delegate.
			add
			{
				ViewEventHandler<ILongCommandsAdminView, EventArgs> old;
				ViewEventHandler<ILongCommandsAdminView, EventArgs> current = this.statusOpen;
				do
				{
					old = current;
                    current = System.Threading.Interlocked.CompareExchange<ViewEventHandler<ILongCommandsAdminView, EventArgs>>(ref this.statusOpen, (ViewEventHandler<ILongCommandsAdminView, EventArgs>)System.Delegate.Combine(old, value), current);
                }
				while ((object)current != (object)old);
			}
			remove
			{
				ViewEventHandler<ILongCommandsAdminView, EventArgs> old;
				ViewEventHandler<ILongCommandsAdminView, EventArgs> current = this.statusOpen;
				do
				{
					old = current;
					current = System.Threading.Interlocked.CompareExchange<ViewEventHandler<ILongCommandsAdminView, EventArgs>>(ref this.statusOpen, (ViewEventHandler<ILongCommandsAdminView, EventArgs>)System.Delegate.Remove(old, value), current);
				}
				while ((object)current != (object)old);
			}
		}


		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public LongCommandsAdminView()
			: base()
		{
			InitializeComponent();

			this.Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("copy");
		}

		/// <summary>
		/// Устанавливает сабвью тулбара
		/// </summary>
		/// <param name="toolbarView"></param>
		public void EmbedToolbarView(IToolbarView toolbarView)
		{
			// Stores the view and then initializes it against this form's toolbars manager. The
			// cast means only the concrete ToolbarView type is accepted.
			this.ToolbarView = toolbarView;
			((ToolbarView)this.ToolbarView).Initialize(this.ToolbarsManager);
		}

		/// <summary>
		/// Отрисовывает вид
		/// </summary>
		/// <param name="viewState"></param>
		public override void Draw(IViewState viewState)
		{
			this.ksdgDocList.AllowDrop = true;

            // This handler is removed again in OnFormViewClosed.
            this.ksdgDocList.MonoGrid.DoubleClickRow += new MonoDoubleClickRowEventHandler(OnDoubleClickRow);

			// The outcome identifier must be a LongCommandsAdminIdentifier. With title "T" and
			// service URL "U" the caption becomes "T (U)"; a null or empty URL leaves just "T".
			this.Text = ((LongCommandsAdminIdentifier)this.OutcomeInfo.OutcomeIdentifier).Title;
			if (!string.IsNullOrEmpty(((LongCommandsAdminIdentifier)this.OutcomeInfo.OutcomeIdentifier).ServiceUrl))
			{
				this.Text += string.Format(" ({0})", ((LongCommandsAdminIdentifier)this.OutcomeInfo.OutcomeIdentifier).ServiceUrl);
			}

			try
			{
				GridUtils.Configure(this.ksdgDocList.MonoGrid);
				// The outcome must be a RelationalOutcome; a schema is passed only for a
				// SchemableRelationalOutcome, otherwise null.
				this.ksdgDocList.DataBind(((RelationalOutcome)this.OutcomeInfo.Outcome).ToDataTable(), this.OutcomeInfo.Outcome is SchemableRelationalOutcome ? ((SchemableRelationalOutcome)this.OutcomeInfo.Outcome).DataSchema : null);
				// Column properties are applied after binding, because the columns only exist once
				// data is bound.
				GridUtils.SetColumnProperties(this.ksdgDocList.MonoGrid, false, true);

				this.ksdgDocList.MonoGrid.Update();
				PaintGrid();
			}
			finally
			{
				
			}
			// Virtual hook, empty here, called after binding so an override sees the final row
			// set.
			SetFilterStatusBar(true);

			base.Draw(viewState);
		}

		/// <summary>
		/// Обновляет вид
		/// </summary>
		/// <param name="viewState"></param>
		public override void RefreshView(IViewState viewState)
		{
			// The active row and checked IDs are captured before the data source is cleared,
			// because clearing it discards the rows; -1 means no active row.
			int activeRowIndex = (this.ksdgDocList.MonoGrid.ActiveRow != null ? this.ksdgDocList.MonoGrid.ActiveRow.Index : -1);
			string[] checkedRows = GridUtils.GetCheckedLinks(this.ksdgDocList.MonoGrid, "ID", false).ToArray();
			try
			{
				// The current layout is saved before rebinding, and the finally block loads it
				// back even if binding throws, so column settings survive a refresh.
				SaveProfile();
				this.ksdgDocList.MonoGrid.DataSource = null;
				this.ksdgDocList.DataBind(((RelationalOutcome)this.OutcomeInfo.Outcome).ToDataTable(), this.OutcomeInfo.Outcome is SchemableRelationalOutcome ? ((SchemableRelationalOutcome)this.OutcomeInfo.Outcome).DataSchema : null);
				GridUtils.SetColumnProperties(this.ksdgDocList.MonoGrid, false, true);

				PaintGrid();

				// The active row is restored by position, not by ID. For example, with index 5 and
				// only 3 rows after the refresh, no row is activated.
				if (activeRowIndex >= 0 && this.ksdgDocList.MonoGrid.Rows.Count > activeRowIndex)
				{
				    this.ksdgDocList.MonoGrid.ActiveRow = this.ksdgDocList.MonoGrid.Rows[activeRowIndex];
				}
				// Rows whose "ID" is in the saved array get their "CHECKED" cell set again; IDs
				// that no longer exist are dropped.
				GridUtils.SetCheckedRows(this.ksdgDocList.MonoGrid, "CHECKED", "ID", checkedRows);
			}
			finally
			{
				LoadProfile();
			}
			SetFilterStatusBar(true);

			base.RefreshView(viewState);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The toolbar is wired only if EmbedToolbarView ran before load.
			if (this.ToolbarView != null)
			{
			    this.ToolbarView.ToolClick += OnToolClick;
                this.ToolbarView.LoadProfile(PROFILE_KEY);
			}
		}

	    private void OnToolClick(object sender, ToolbarEventArgs e)
	    {
	        // Both values are read before ToolClick is raised, so subscribers act on the grid
	        // state at the moment of the click.
	        this.ActiveLink = GridUtils.GetActiveLink(this.ksdgDocList.MonoGrid, "ID");
            this.CheckedLinks = GridUtils.GetCheckedLinks(this.ksdgDocList.MonoGrid, "ID", true);

	        if (this.toolClick != null)
	        {
                this.toolClick(this, e);
	        }
	    }

        /// <summary>
        /// Empty; called after every bind in Draw and RefreshView.
        /// </summary>
        private void PaintGrid()
		{
		}

        /// <summary>
        /// Отображает фильтр в статусбаре
        /// </summary>
        /// <param name="setTotal"></param>
        protected virtual void SetFilterStatusBar(bool setTotal)
        {
		}

		/// <summary>
		/// Base profile first, then the grid layout; RefreshView calls this after rebinding.
		/// </summary>
		protected override void LoadProfile()
		{
			base.LoadProfile();
			this.ksdgDocList.LoadProfile();
		}

		/// <summary>
		/// Saves the base profile, the toolbar under PROFILE_KEY when one is embedded, and the grid
		/// layout.
		/// </summary>
		protected override void SaveProfile()
		{
			base.SaveProfile();
			if (this.ToolbarView != null)
			{
			    ((ToolbarView) this.ToolbarView).SaveProfile(PROFILE_KEY);
			}
			this.ksdgDocList.SaveProfile();
		}

		/// <summary>
		/// ToolClick is unhooked before the toolbar view is closed and disposed. The field is then
		/// nulled so later null checks skip it.
		/// </summary>
		protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
		{
			base.OnFormViewClosed(sender, e);
			if (this.toolbarView != null)
			{
                this.ToolbarView.ToolClick -= OnToolClick;
                this.ToolbarView.CloseView();
				this.ToolbarView.Dispose();
				this.ToolbarView = null;
			}
            this.ksdgDocList.MonoGrid.DoubleClickRow -= new MonoDoubleClickRowEventHandler(OnDoubleClickRow);
		}

		/// <summary>
		/// Двойной клик по грид
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void OnDoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
		{
			// Double-clicks are ignored when no row is active or the active row is not a data row,
			// so StatusOpen always comes with a row ID.
			if (this.ksdgDocList.MonoGrid.ActiveRow == null || !this.ksdgDocList.MonoGrid.ActiveRow.IsDataRow) return;
			this.ActiveLink = GridUtils.GetActiveLink(this.ksdgDocList.MonoGrid, "ID");

			if (this.statusOpen != null)
			{
				this.statusOpen(this, new EventArgs());
			}
		}

		#region IMonoStatusBar implementation

		/// <summary>
		/// Добавляет панель статус бара с помощью стиля
		/// </summary>
		/// <param name="key"></param>
		/// <param name="style"></param>
		/// <returns></returns>
        public Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusPanel AddStatusPanel(string key, Allabex.Core.MonoControls.MonoGtkStatusBar.MonoPanelStyle style)
        {
            // Each status panel method does nothing, or returns null, when there is no status bar.
            if (this.StatusBar == null) return null;
            return this.StatusBar.Panels.Add(key, style);
        }

        /// <summary>
        /// Вставляет созданную панель в статус бар
        /// </summary>
        /// <param name="index"></param>
        /// <param name="panel"></param>
        public void InsertStatusPanel(int index, Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusPanel panel)
        {
            if (this.StatusBar == null) return;
            this.StatusBar.Panels.Insert(index, panel);
        }

        /// <summary>
        /// Удаляет панель из статус бара
        /// </summary>
        /// <param name="panel"></param>
        public void RemoveStatusPanel(Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusPanel panel)
        {
            if (this.StatusBar == null) return;
            this.StatusBar.Panels.Remove(panel);
        }

        /// <summary>
        /// Возвращает панель по ключу
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusPanel GetStatusPanel(string key)
        {
            if (this.StatusBar == null) return null;
            // Returns null for an unknown key instead of indexing the panels collection with it.
            return !this.StatusBar.Panels.Exists(key) ? null : this.StatusBar.Panels[key];
        }

		#endregion

		/// <summary>
		/// Устанавливает флажки в заданном режиме для строк в гриде
		/// </summary>
		/// <param name="mode">Режим установки флажков</param>
		public void CheckGrid(CheckingMode mode)
        {
            // Checkbox setting is handed to GridUtils for this grid, using the given mode.
            Allabex.Core.MonoViews.Utils.GridUtils.CheckGrid(this.ksdgDocList.MonoGrid, mode);
        }

		/// <summary>
		/// Возвращает объект протокола выполнения команды
		/// </summary>
		/// <param name="htmlResult"></param>
		/// <returns></returns>
		public IHtmlProtocol ShowProtocol(string caption, IHtmlResult htmlResult, bool allowIgnoring)
		{
			// An empty or null caption falls back to the default report title. The form is shown
			// modeless and returned, so the caller owns its lifetime.
			HtmlForm form = new HtmlForm(!string.IsNullOrEmpty(caption) ? caption : "Отчет", htmlResult.HtmlCode, allowIgnoring);
			form.MinimizeBox = true;
			form.ShowInTaskbar = false;
			form.Show();
			return form;
		}

		protected override void Dispose(bool disposing)
		{
			// The components container owns the toolbars manager created in InitializeComponent,
			// so disposing it releases that manager too.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._LongCommandsAdminView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._LongCommandsAdminView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._LongCommandsAdminView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ksdgDocList = new Allabex.Core.MonoViews.Controls.KSDetailizedGrid();
            this.ultraStatusBar1 = new Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusBar();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraStatusBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ksdgDocList);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(883, 525);
            this.ksPanel1.TabIndex = 0;
            // 
            // _LongCommandsAdminView_Toolbars_Dock_Area_Left
            // 
            this._LongCommandsAdminView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._LongCommandsAdminView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._LongCommandsAdminView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Left.Name = "_LongCommandsAdminView_Toolbars_Dock_Area_Left";
            this._LongCommandsAdminView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 525);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _LongCommandsAdminView_Toolbars_Dock_Area_Right
            // 
            this._LongCommandsAdminView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._LongCommandsAdminView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._LongCommandsAdminView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(883, 0);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Right.Name = "_LongCommandsAdminView_Toolbars_Dock_Area_Right";
            this._LongCommandsAdminView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 525);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _LongCommandsAdminView_Toolbars_Dock_Area_Top
            // 
            this._LongCommandsAdminView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._LongCommandsAdminView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._LongCommandsAdminView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Top.Name = "_LongCommandsAdminView_Toolbars_Dock_Area_Top";
            this._LongCommandsAdminView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(883, 0);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _LongCommandsAdminView_Toolbars_Dock_Area_Bottom
            // 
            this._LongCommandsAdminView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._LongCommandsAdminView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._LongCommandsAdminView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 525);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Bottom.Name = "_LongCommandsAdminView_Toolbars_Dock_Area_Bottom";
            this._LongCommandsAdminView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(883, 0);
            this._LongCommandsAdminView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ksdgDocList
            // 
            this.ksdgDocList.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksdgDocList.Location = new System.Drawing.Point(0, 0);
            this.ksdgDocList.Name = "ksdgDocList";
            this.ksdgDocList.Size = new System.Drawing.Size(883, 525);
            this.ksdgDocList.TabIndex = 0;
            // 
            // ultraStatusBar1
            // 
            this.ultraStatusBar1.Location = new System.Drawing.Point(0, 525);
            this.ultraStatusBar1.Name = "ultraStatusBar1";
            this.ultraStatusBar1.Size = new System.Drawing.Size(883, 23);
            this.ultraStatusBar1.TabIndex = 5;
            // 
            // LongCommandsAdminView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Задачи";
            this.Size = new System.Drawing.Size(883, 548);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._LongCommandsAdminView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._LongCommandsAdminView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._LongCommandsAdminView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.ultraStatusBar1);
            this.Controls.Add(this._LongCommandsAdminView_Toolbars_Dock_Area_Top);
            this.Name = "LongCommandsAdminView";
            this.Text = "Задачи";
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraStatusBar1)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
