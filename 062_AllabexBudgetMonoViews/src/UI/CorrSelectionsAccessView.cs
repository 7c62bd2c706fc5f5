/*
 * A nested form for setting up a correspondent selection: a grid fills a panel above an OK/Cancel
 * bar, and a toolbar manager holds select-all and unselect-all tools. Draw takes the caption from
 * the outcome identifier before the base drawing runs. A tool click goes on only if the active
 * grid cell's column key, in upper case, is SEL_MASK_ or INS_MASK_ plus the identifier's
 * AccSuffix. Subscribers to UsersAccessSet are stored in a private delegate field.
 */
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.UI.Abstract;
using System;
using System.Collections.Generic;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Misc;

namespace Allabex.Budget.MonoViews.UI
{
    /// <summary>
    /// Форма настройки отбора корреспондентов
    /// </summary>
    public partial class CorrSelectionsAccessView : NestedFormView, ICorrSelectionsAccessView
    {
        #region События

        /// <summary>
        /// Backing delegate for UsersAccessSet; the add and remove accessors below route every
        /// subscription into this field.
        /// </summary>
        private event EventHandler<CorrSelectionsAccessEventArgs> _usersAccessSet;
        /// <summary>
        /// Событие, возникающее при установлении прав доступа для пользователей доступа
        /// </summary>
        public event EventHandler<CorrSelectionsAccessEventArgs> UsersAccessSet
        {
            add { _usersAccessSet += value; }
            remove { _usersAccessSet -= value; }
        }

        #endregion

        #region Компоненты

        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel2;
        private MonoButton btnCancel;
        private MonoButton btnOK;
        private ToolbarsManager ultraToolbarsManager1;
        private ToolbarsDockArea _CorrSelectionsAccessView_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _CorrSelectionsAccessView_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _CorrSelectionsAccessView_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoViews.Controls.KSCtrlGrid2 ksCtrlGrid1;

        #endregion

        #region Конструктор и инициализация представления

        public CorrSelectionsAccessView()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so this icon is the one the form keeps.
            this.Icon = ResourceProvider.LoadIconFromImage("settings");
        }

        #endregion

        #region Метод Draw

        public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            // Replaces the fixed caption set in InitializeComponent; the cast throws
            // InvalidCastException if OutcomeIdentifier is not a CorrSelectionsAccessIdentifier.
            this.Caption = ((CorrSelectionsAccessIdentifier)OutcomeInfo.OutcomeIdentifier).Name;
            base.Draw(viewState);
        }

        #endregion

        #region Обработка событий

        private void OnToolClick(object sender, ToolClickEventArgs e)
        {
            string accSuffix = ((CorrSelectionsAccessIdentifier)OutcomeInfo.OutcomeIdentifier).AccSuffix;
            // With no active cell there is no column to check, so the handler exits before reading
            // Column.
            if (ksCtrlGrid1.MonoGrid.ActiveCell == null)
                return;
            // Only the column key is upper-cased: with AccSuffix "A", the key "sel_mask_A" becomes
            // "SEL_MASK_A" and passes.
            string formName = ksCtrlGrid1.MonoGrid.ActiveCell.Column.Key.ToUpper();
            // Проверяем, действительно ли отметка вызвнана на колонке
            if (formName != "SEL_MASK_" + accSuffix && formName != "INS_MASK_" + accSuffix)
                return;

            // btnSelect maps to 1 and btnUnselect to 0; any other tool key returns.
            int inKons;
            if (e.Tool.Key == "btnSelect")
                inKons = 1;
            else if (e.Tool.Key == "btnUnselect")
                inKons = 0;
            else // Некорректный ключ инструмента
                return;
        }

        #endregion

        #region Освобождение ресурсов

        /// <summary>
        /// Освобождает объекты контейнера
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components check is skipped when disposing is false, which is the case during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Инициализация компонентов (визуальный конструктор)

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Layout stays suspended, and the toolbar manager stays in BeginInit, until every property
        /// is set. The toolbar and manager.Tools get separate instances with the same keys, and
        /// only the manager's instances carry captions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.ToolBar.Toolbar contextMenu = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnSelect = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSelect");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnUnselect = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnselect");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnSelect1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSelect");
            Allabex.Core.MonoControls.ToolBar.ButtonTool btnUnselect1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnselect");
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ksCtrlGrid1 = new Allabex.Core.MonoViews.Controls.KSCtrlGrid2();
            this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ultraToolbarsManager1 = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ksPanel1.SuspendLayout();
            this.ksPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ksCtrlGrid1);
            this.ksPanel1.Controls.Add(this.ksPanel2);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(624, 355);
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
            this.ksCtrlGrid1.Size = new System.Drawing.Size(624, 318);
            this.ksCtrlGrid1.TabIndex = 2;
            this.ksCtrlGrid1.Visible = true;
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.Controls.Add(this.btnCancel);
            this.ksPanel2.Controls.Add(this.btnOK);
            this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Bottom;
            this.ksPanel2.Location = new System.Drawing.Point(0, 318);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(624, 37);
            this.ksPanel2.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(537, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Отмена";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(456, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "ОК";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // ultraToolbarsManager1
            // 
            contextMenu.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            btnSelect,
            btnUnselect});
            this.ultraToolbarsManager1.Toolbars.Add(contextMenu);
            btnSelect1.SharedProps.Caption = "Отметить все";
            btnUnselect1.SharedProps.Caption = "Разметить все";
            this.ultraToolbarsManager1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            btnSelect1,
            btnUnselect1});
            // 
            // _CorrSelectionsAccessView_Toolbars_Dock_Area_Left
            // 
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Left.Name = "_CorrSelectionsAccessView_Toolbars_Dock_Area_Left";
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 355);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _CorrSelectionsAccessView_Toolbars_Dock_Area_Right
            // 
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(624, 27);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Right.Name = "_CorrSelectionsAccessView_Toolbars_Dock_Area_Right";
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 355);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _CorrSelectionsAccessView_Toolbars_Dock_Area_Top
            // 
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Top.Name = "_CorrSelectionsAccessView_Toolbars_Dock_Area_Top";
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(624, 27);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom
            // 
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 382);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom.Name = "_CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom";
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(624, 0);
            this._CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // CorrSelectionsAccessView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Caption = "Настройка отбора корреспондентов";
            this.Size = new System.Drawing.Size(624, 382);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._CorrSelectionsAccessView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._CorrSelectionsAccessView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._CorrSelectionsAccessView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._CorrSelectionsAccessView_Toolbars_Dock_Area_Top);
            this.Name = "CorrSelectionsAccessView";
            this.Text = "Настройка отбора корреспондентов";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
