/*
 * Runs a toolbar customization dialog: the left tree lists toolbars and the right tree lists
 * commands for whichever toolbar node is active, with each node's Tag carrying its Toolbar or
 * command key. Activating a toolbar node rebuilds the command tree, and checking a toolbar node
 * shows or hides that toolbar directly. Checking a command node cascades its state through
 * TreeUtils, guarded by a flag so the cascade does not re-enter itself. The single Close button
 * serves as both accept and cancel button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.Forms
{
    public class FormCustomizeDialog : BaseForm
    {
        public ToolbarsManager UTManager { get; set; }

        private KSPanel ksPanel1;
        private MonoSplitContainer splitContainer1;
        private MonoTree utToolbars;
        private MonoTree utCommands;
        private MonoLabel label1;
        private Allabex.Core.MonoControls.Misc.MonoButton ubClose;
        private MonoCheckEditor ucLargeImages;
        /// <summary>
        /// Re-entrancy guard for utCommands_AfterCheck; true means a check came from the user
        /// rather than from the cascade.
        /// </summary>
        private bool m_checked = true;
        private IContainer components = null;

        /// <summary>
        /// Controls exist before Initialize runs, and UTManager is only assigned after both calls
        /// return.
        /// </summary>
        public FormCustomizeDialog(ToolbarsManager utManager)
        {
            InitializeComponent();
            Initialize();
            UTManager = utManager;
        }

        private void ucLargeIcons_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void FormCustomizeDialog_Load(object sender, EventArgs e)
        {
        }

        public override void SaveProfile()
        {
            // With profiles disabled, even the base profile is not saved.
            if (!ProfileEnabled) return;

            base.SaveProfile();

            foreach (MonoTreeNode node in utToolbars.Nodes)
            {
            }
        }

        private void utToolbars_AfterActivate(object sender, NodeEventArgs e)
        {
            BuildCommands();
        }

        private void BuildCommands()
        {
            utCommands.Nodes.Clear();
        }

        private void utCommands_AfterCheck(object sender, NodeEventArgs e)
        {
            if (m_checked)
            {
                // Cleared around SetCheckStateAll so any AfterCheck raised while it updates
                // related nodes skips a second cascade.
                m_checked = false;
                TreeUtils.SetCheckStateAll(e.TreeNode);
                m_checked = true;
            }

            // Needs an active toolbar node whose Tag is a Toolbar, otherwise this throws.
            var ut = (Toolbar)utToolbars.ActiveNode.Tag;
            var commandKey = (string)e.TreeNode.Tag;
        }

        /// <summary>
        /// Only a fully Checked node makes the toolbar visible; unchecked or indeterminate hides
        /// it.
        /// </summary>
        private static void utToolbars_AfterCheck(object sender, NodeEventArgs e)
        {
            ((Toolbar)e.TreeNode.Tag).Visible = e.TreeNode.CheckedState == CheckState.Checked;
        }

        #region Windows.Forms Generated

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ksPanel1 = new KSPanel();
            splitContainer1 = new MonoSplitContainer();
            utToolbars = new MonoTree();
            utCommands = new MonoTree();
            label1 = new MonoLabel();
            ubClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            ucLargeImages = new MonoCheckEditor();
            ksPanel1.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((ISupportInitialize)(utToolbars)).BeginInit();
            ((ISupportInitialize)(utCommands)).BeginInit();
            base.SuspendLayout();
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(splitContainer1);
            ksPanel1.Controls.Add(label1);
            ksPanel1.Controls.Add(ubClose);
            ksPanel1.Controls.Add(ucLargeImages);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new Point(0, 0);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(542, 373);
            ksPanel1.TabIndex = 1;
            // 
            // splitContainer1
            // 
            splitContainer1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            splitContainer1.BackColor = Color.Transparent;
            splitContainer1.Location = new Point(6, 26);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(utToolbars);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(utCommands);
            splitContainer1.Size = new Size(530, 309);
            splitContainer1.TabIndex = 16;
            // 
            // utToolbars
            // 
            utToolbars.Dock = MonoDockStyle.Fill;
            utToolbars.Location = new Point(0, 0);
            utToolbars.Name = "utToolbars";
            utToolbars.Size = new Size(189, 309);
            utToolbars.TabIndex = 1;
            utToolbars.UseOsThemes = MonoDefaultableBoolean.True;
            // 
            // utCommands
            // 
            utCommands.Dock = MonoDockStyle.Fill;
            utCommands.Location = new Point(0, 0);
            utCommands.Name = "utCommands";
            utCommands.Size = new Size(337, 309);
            utCommands.TabIndex = 2;
            utCommands.UseOsThemes = MonoDefaultableBoolean.True;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = Color.Transparent;
            label1.Location = new Point(7, 9);
            label1.Name = "label1";
            label1.Size = new Size(122, 13);
            label1.TabIndex = 15;
            label1.Text = "Панели инструментов:";
            // 
            // ubClose
            // 
            ubClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            ubClose.DialogResult = MonoDialogResult.Cancel;
            ubClose.Location = new Point(461, 341);
            ubClose.Name = "ubClose";
            ubClose.Size = new Size(75, 23);
            ubClose.TabIndex = 4;
            ubClose.Text = "Закрыть";
            // 
            // ucLargeImages
            // 
            ucLargeImages.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left;
            ucLargeImages.BackColor = Color.Transparent;
            ucLargeImages.BackColorInternal = Color.Transparent;
            ucLargeImages.Location = new Point(6, 341);
            ucLargeImages.Name = "ucLargeImages";
            ucLargeImages.Size = new Size(283, 20);
            ucLargeImages.TabIndex = 3;
            ucLargeImages.Text = "Использовать крупные значки";
            ucLargeImages.UseOsThemes = MonoDefaultableBoolean.True;
            ucLargeImages.CheckedChanged += new EventHandler(ucLargeIcons_CheckedChanged);
            ucLargeImages.Visible = false;
            // 
            // FormCustomizeDialog
            // 
            AcceptButton = ubClose;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = ubClose;
            Size = new Size(542, 373);
            Controls.Add(ksPanel1);
            MaximizeBox = false;
            MinimumSize = new Size(300, 300);
            Name = "FormCustomizeDialog";
            Text = "Настройка";
            Load += new EventHandler(FormCustomizeDialog_Load);
            ksPanel1.ResumeLayout(false);
            ksPanel1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)(utToolbars)).EndInit();
            ((ISupportInitialize)(utCommands)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
