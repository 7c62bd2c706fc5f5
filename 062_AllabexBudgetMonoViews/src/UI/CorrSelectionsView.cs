/*
 * A settings window that lists correspondent selections in a grid and hands work on the selected
 * row to whoever subscribes to its two events. A double-click on the CNOTE or ROWCNT cell, or the
 * btnUsers or btnSelections toolbar button, calls CallSettings in mode 1 or 2. CallSettings reads
 * NUM and CNOTE from the active data row and raises UsersAccessCall or SelectionsCall. Draw picks
 * the caption before base drawing. The grid double-click handler is attached in
 * InitializeComponent and detached in OnClosed.
 */
using System;
using Allabex.Core.ResourceProvider;
using Allabex.Budget.Views;
using Allabex.Core.MonoControls.Grid;
using Allabex.Budget.Views.Objects;
using Allabex.Budget.Views.Events;

namespace Allabex.Budget.MonoViews.UI {
	/// <summary>
	/// Окно настройки отборов корреспондентов.
	/// </summary>
	public class CorrSelectionsView : Allabex.Core.MonoViews.UI.Abstract.NestedFormView, ICorrSelectionsView {
		/// <summary>
        /// Возникает при вызове настройки доступа пользователей к отбору
		/// </summary>
        public event EventHandler<CorrSelectionsEventArgs> UsersAccessCall;

        /// <summary>
        /// Возникает при вызове настройки ограничения списка отбора
        /// </summary>
        public event EventHandler<CorrSelectionsEventArgs> SelectionsCall;

        #region Конструкторы и инициализация компонент

		public CorrSelectionsView() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.Icon = ResourceProvider.LoadIconFromImage("settings");
		}

        #endregion

		#region Переопределенные методы
		public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            // The outcome identifier must be a CorrSelectionsIdentifier, because the result of the
            // as-cast is used without a null check. When IsAccounts is true, the accounts caption
            // replaces the one set in InitializeComponent.
            this.Caption = !(OutcomeInfo.OutcomeIdentifier as DomainObjects.OutcomeIdentifiers.CorrSelectionsIdentifier).IsAccounts ? "Настройка отборов корреспондентов" : "Настройка отборов счетов корреспондентов";

			base.Draw (viewState);
		}

		protected override void OnClosed(EventArgs e) {
            // This removes the subscription made in InitializeComponent, so the grid stops calling
            // into this form once it is closed.
            ksCtrlGrid1.MonoGrid.DoubleClickRow -= new MonoDoubleClickRowEventHandler(UltraGrid_DoubleClickCell);
			
			base.OnClosed (e);
		}

        /// <summary>
        /// Мышкин даблклик по ячейке таблицы
        /// </summary>
        private void UltraGrid_DoubleClickCell(object sender, MonoDoubleClickRowEventArgs e)
        {
            // The column comes from the grid's active cell, not from the event arguments. The key
            // is upper-cased, so "cNote" matches CNOTE. Double-clicks on any other column do
            // nothing.
            switch (ksCtrlGrid1.MonoGrid.ActiveCell.Column.Key.ToUpper())
            {
                case "CNOTE":
                    // A CNOTE cell opens the same user-access mode as the btnUsers button.
                    CallSettings(1);
                    break;
                case "ROWCNT":
                    CallSettings(2);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Click на кнопке
        /// </summary>
        private void OnToolClick(object sender, Allabex.Core.MonoControls.ToolBar.ToolClickEventArgs e)
        {
            // Unlike the grid keys, tool keys are compared case-sensitively and must match the
            // names given in InitializeComponent.
            switch (e.Tool.Key)
            {
                case "btnUsers":
                    CallSettings(1);
                    break;
                case "btnSelections":
                    CallSettings(2);
                    break;
            }
        }

        /// <summary>
        /// Вызвать окно уточнения
        /// </summary>
        /// <param name="mode">Режим: 1 - достпуы, 2 - отборы</param>
        private void CallSettings(int mode)
        {
            // There is nothing to send without an active data row, so in that case neither event
            // is raised.
            if (ksCtrlGrid1.MonoGrid.ActiveRow == null || !ksCtrlGrid1.MonoGrid.ActiveRow.IsDataRow)
                return;

            int num;
            
            switch (mode)
            {
                case 1:
                    if (UsersAccessCall != null)
                    {
                        // NUM is read as text and parsed. For example, a cell value of 12 becomes
                        // num 12. If the text does not parse, no event is raised and nothing
                        // reports it. The CNOTE text goes into the Name of the event arguments.
                        if (int.TryParse(ksCtrlGrid1.MonoGrid.ActiveRow.GetCellValue("NUM").ToString(), out num))
                            UsersAccessCall(this, new CorrSelectionsEventArgs(OutcomeInfo as CorrSelectionsInfo, num) { Name = ksCtrlGrid1.MonoGrid.ActiveRow.GetCellValue("CNOTE").ToString() });
                    }
                    break;
                case 2:
                    if (SelectionsCall != null)
                    {
                        // This is the same parsing as mode 1, except that SelectionsCall is
                        // raised.
                        if (int.TryParse(ksCtrlGrid1.MonoGrid.ActiveRow.GetCellValue("NUM").ToString(), out num))
                            SelectionsCall(this, new CorrSelectionsEventArgs(OutcomeInfo as CorrSelectionsInfo, num) { Name = ksCtrlGrid1.MonoGrid.ActiveRow.GetCellValue("CNOTE").ToString() });
                    }
                    break;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class is disposed whether or not disposing is true.
            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.ToolBar.Toolbar UltraToolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnUsers = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUsers");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnSelections = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSelections");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnUsers1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUsers");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnSelections1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSelections");
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ksCtrlGrid1 = new Allabex.Core.MonoViews.Controls.KSCtrlGrid2();
            this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this._CorrSelectionsView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._CorrSelectionsView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._CorrSelectionsView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._CorrSelectionsView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ksCtrlGrid1);
            this.ksPanel1.Controls.Add(this.ksPanel2);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(564, 415);
            this.ksPanel1.TabIndex = 0;
            // 
            // ksCtrlGrid1
            // 
            this.ksCtrlGrid1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksCtrlGrid1.EnabledGroup = false;
            this.ksCtrlGrid1.Location = new System.Drawing.Point(0, 0);
            this.ksCtrlGrid1.Name = "ksCtrlGrid1";
            this.ksCtrlGrid1.ProfileEnabled = false;
            this.ksCtrlGrid1.ProfileKey = null;
            this.ksCtrlGrid1.Size = new System.Drawing.Size(564, 378);
            this.ksCtrlGrid1.TabIndex = 1;
            this.ksCtrlGrid1.Visible = true;
            this.ksCtrlGrid1.MonoGrid.DoubleClickRow += new MonoDoubleClickRowEventHandler(this.UltraGrid_DoubleClickCell);
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.btnClose);
            this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Bottom;
            this.ksPanel2.Location = new System.Drawing.Point(0, 378);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(564, 37);
            this.ksPanel2.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.btnClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(482, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Закрыть";
            // 
            // _CorrSelectionsView_Toolbars_Dock_Area_Left
            // 
            this._CorrSelectionsView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._CorrSelectionsView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._CorrSelectionsView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._CorrSelectionsView_Toolbars_Dock_Area_Left.Name = "_CorrSelectionsView_Toolbars_Dock_Area_Left";
            this._CorrSelectionsView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 415);
            this._CorrSelectionsView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _CorrSelectionsView_Toolbars_Dock_Area_Right
            // 
            this._CorrSelectionsView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._CorrSelectionsView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._CorrSelectionsView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(564, 27);
            this._CorrSelectionsView_Toolbars_Dock_Area_Right.Name = "_CorrSelectionsView_Toolbars_Dock_Area_Right";
            this._CorrSelectionsView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 415);
            this._CorrSelectionsView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _CorrSelectionsView_Toolbars_Dock_Area_Top
            // 
            this._CorrSelectionsView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._CorrSelectionsView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._CorrSelectionsView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._CorrSelectionsView_Toolbars_Dock_Area_Top.Name = "_CorrSelectionsView_Toolbars_Dock_Area_Top";
            this._CorrSelectionsView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(564, 27);
            this._CorrSelectionsView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _CorrSelectionsView_Toolbars_Dock_Area_Bottom
            // 
            this._CorrSelectionsView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._CorrSelectionsView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._CorrSelectionsView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 442);
            this._CorrSelectionsView_Toolbars_Dock_Area_Bottom.Name = "_CorrSelectionsView_Toolbars_Dock_Area_Bottom";
            this._CorrSelectionsView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(564, 0);
            this._CorrSelectionsView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraToolbarsManager1
            // 
            UltraToolbar1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            btnUsers,
            btnSelections});
            this.ultraToolbarsManager1.Toolbars.Add(UltraToolbar1);
            btnUsers1.SharedProps.Caption = "Пользователи";
            btnSelections1.SharedProps.Caption = "Ограничение списка";
            this.ultraToolbarsManager1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            btnUsers1,
            btnSelections1});
            // 
            // CorrSelectionsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Caption = "Настройка отборов корреспондентов";
            this.Size = new System.Drawing.Size(564, 442);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._CorrSelectionsView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._CorrSelectionsView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._CorrSelectionsView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._CorrSelectionsView_Toolbars_Dock_Area_Top);
            this.Name = "CorrSelectionsView";
            this.ultraToolbarsManager1.ToolClick += new Allabex.Core.MonoControls.ToolBar.ToolClickEventHandler(this.OnToolClick);
            this.Text = "Настройка отборов корреспондентов";

        }

		#endregion

        /// <summary>
        /// The container owns the toolbar manager created with it and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;

        private Allabex.Core.MonoViews.Controls.KSCtrlGrid2 ksCtrlGrid1;

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel2;

        private Allabex.Core.MonoControls.Misc.MonoButton btnClose;

        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager1;

        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _CorrSelectionsView_Toolbars_Dock_Area_Left;

        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _CorrSelectionsView_Toolbars_Dock_Area_Right;

        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _CorrSelectionsView_Toolbars_Dock_Area_Bottom;

        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _CorrSelectionsView_Toolbars_Dock_Area_Top;

    }
}
