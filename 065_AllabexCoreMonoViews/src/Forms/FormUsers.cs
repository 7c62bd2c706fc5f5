/*
 * Builds an administration window with a tab control that holds a users grid and a groups grid,
 * plus hierarchy, access and close buttons. The form loads no data and wires no button clicks
 * itself. Its read-only properties hand out the tab control, both grids and two of the buttons to
 * other code.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.MonoViews;


namespace Allabex.Core.MonoViews.Forms
{
    using System.ComponentModel;

    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Grid;

    /// <summary>
    /// Форма администрирования пользователей.
    /// </summary>
    public class FormUsers : BaseForm
    {
        /// <summary>
        /// Fills the form and hosts the tab control and all three buttons.
        /// </summary>
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        /// <summary>
        /// Holds two tabs: "Пользователи" over ugUsers and "Группы" over ugGroups, each grid
        /// filling its page.
        /// </summary>
        private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabControl ultraTabControl1;
        private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl ultraTabPageControl1;
        private MonoGridControl ugUsers;
        private Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl ultraTabPageControl2;
        private MonoGridControl ugGroups;
        private Allabex.Core.MonoControls.Misc.MonoButton btnHierarchy;
        /// <summary>
        /// Has DialogResult Cancel and is the form's CancelButton; it has no Click handler of its
        /// own.
        /// </summary>
        private Allabex.Core.MonoControls.Misc.MonoButton btnClose;
        /// <summary>
        /// Set as the form's AcceptButton.
        /// </summary>
        private Allabex.Core.MonoControls.Misc.MonoButton btnAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormUsers"/> class.
        /// </summary>
        public FormUsers()
        {
            // Only builds and lays out the controls; the Load and Shown handlers it wires are
            // empty.
            InitializeComponent();
        }

        /// <summary>
        /// Gets TabControl1.
        /// </summary>
        public Allabex.Core.MonoControls.MonoWinTabControl.MonoTabControl TabControl1
        {
            // These accessors return the live controls, so outside code can fill the grids and
            // attach button handlers.
            get { return ultraTabControl1; }
        }

        /// <summary>
        /// Gets UgUsers.
        /// </summary>
        public MonoGridControl UgUsers
        {
            get { return ugUsers; }
        }
        /// <summary>
        /// Gets UgGroups.
        /// </summary>
        public MonoGridControl UgGroups
        {
            get { return ugGroups; }
        }

        /// <summary>
        /// Gets BtnAccess.
        /// </summary>
        public Allabex.Core.MonoControls.Misc.MonoButton BtnAccess
        {
            get { return btnAccess; }
        }

        /// <summary>
        /// Gets BtnHierarchy.
        /// </summary>
        public Allabex.Core.MonoControls.Misc.MonoButton BtnHierarchy
        {
            get { return btnHierarchy; }
        }


        /// <summary>
        /// Событие загрузки формы
        /// </summary>
        private void FormUsers_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Событие после показа на экран формы
        /// </summary>
        private void FormUsers_Shown(object sender, EventArgs e)
        {
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }



        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var ultraTab1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab();
            var ultraTab2 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab();
            this.ultraTabPageControl1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl();
            this.ugUsers = new MonoGridControl();
            this.ultraTabPageControl2 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabPageControl();
            this.ugGroups = new MonoGridControl();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ultraTabControl1 = new Allabex.Core.MonoControls.MonoWinTabControl.MonoTabControl();
            this.btnHierarchy = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnAccess = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugUsers)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugGroups)).BeginInit();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ugUsers);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(2, 24);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(599, 307);
            // 
            // ugUsers
            // 
            this.ugUsers.Dock = MonoDockStyle.Fill;
            
            this.ugUsers.Location = new System.Drawing.Point(0, 0);
            this.ugUsers.Name = "ugUsers";
            this.ugUsers.Size = new System.Drawing.Size(599, 307);
            this.ugUsers.TabIndex = 1;
            this.ugUsers.Text = "ultraGrid1";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ugGroups);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(599, 307);
            // 
            // ugGroups
            // 
            this.ugGroups.Dock = MonoDockStyle.Fill;
            
            this.ugGroups.Location = new System.Drawing.Point(0, 0);
            this.ugGroups.Name = "ugGroups";
            this.ugGroups.Size = new System.Drawing.Size(599, 307);
            this.ugGroups.TabIndex = 2;
            this.ugGroups.Text = "ultraGrid1";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ultraTabControl1);

            this.ksPanel1.Controls.Add(this.btnHierarchy);
            this.ksPanel1.Controls.Add(this.btnClose);
            this.ksPanel1.Controls.Add(this.btnAccess);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(617, 391);
            this.ksPanel1.TabIndex = 0;

            this.ultraTabControl1.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right | MonoAnchorStyles.Bottom;

            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Location = new System.Drawing.Point(7, 14);
            this.ultraTabControl1.Name = "ultraTabControl1";
            
            this.ultraTabControl1.Size = new System.Drawing.Size(603, 333);
            this.ultraTabControl1.TabIndex = 13;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Пользователи";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Группы";
            this.ultraTabControl1.Tabs.AddRange(new Allabex.Core.MonoControls.MonoWinTabControl.MonoTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // btnHierarchy
            // 
            this.btnHierarchy.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Bottom;
            this.btnHierarchy.Location = new System.Drawing.Point(7, 354);
            this.btnHierarchy.Name = "btnHierarchy";
            this.btnHierarchy.Size = new System.Drawing.Size(100, 23);
            this.btnHierarchy.TabIndex = 10;
            this.btnHierarchy.Text = "Иерархия групп";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnClose.DialogResult = MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(535, 354);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 12;
            this.btnClose.Text = "Закрыть";
            // 
            // btnAccess
            // 
            this.btnAccess.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnAccess.Location = new System.Drawing.Point(454, 354);
            this.btnAccess.Name = "btnAccess";
            this.btnAccess.Size = new System.Drawing.Size(75, 23);
            this.btnAccess.TabIndex = 11;
            this.btnAccess.Text = "Доступ";
            
            // 
            // FormUsers
            // 
            this.AcceptButton = this.btnAccess;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Size = new System.Drawing.Size(617, 391);
            this.Controls.Add(this.ksPanel1);
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "FormUsers";
            this.Text = "Администрирование комплекса";
            this.Load += new System.EventHandler(this.FormUsers_Load);
            this.Shown += new System.EventHandler(this.FormUsers_Shown);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugUsers)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugGroups)).EndInit();
            this.ksPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
