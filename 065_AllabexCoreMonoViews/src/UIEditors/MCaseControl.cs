/*
 * Shows the options of an MCaseList as a column of check boxes inside a drop-down. Each check box
 * keeps its option in Tag, and ticking it writes the new state straight back to that option's
 * Value, so the list changes while the user clicks, not when OK is pressed. The OK button closes
 * the drop-down through the IWindowsFormsEditorService that the caller must put into this
 * control's Tag. Disposing the control unhooks and frees every check box and tooltip it created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Allabex.Core.Collections;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Misc;

namespace Allabex.Core.MonoViews.UIEditors
{
    public class MCaseControl : MonoUserControl
    {
        private readonly MCaseList m_choiceList;
        private readonly List<MonoCheckEditor> m_checkedListBox = new List<MonoCheckEditor>();
        private readonly List<MonoToolTip> m_toolTips = new List<MonoToolTip>();
        private MonoPanel ultraPanel1;

        public MCaseControl(MCaseList cl)
        {
            InitializeComponent();
            // The check runs after InitializeComponent, so a null list throws only once the
            // designer controls already exist.
            if (cl == null)
            {
                throw new Exception("Не инициализирован список вариантов!");
            }
            m_choiceList = cl;
            Disposed += MCaseControl_Disposed;
            m_checkedListBox.Clear();
            // Boxes are stacked 20 pixels apart from y=5. With three options they sit at 5, 25 and
            // 45, and top ends at 65. OK then goes to 65 and the height becomes 65+18+18=101.
            int top = 5;
            foreach (MCaseList.Option item in m_choiceList.List)
            {
                // Read-only options are shown but disabled. Tag links the box back to its option
                // for the change handler.
                var checkBox = new MonoCheckEditor
                {
                    AutoSize = true,
                    Top = top,
                    Left = 5,
                    Text = item.Text,
                    Checked = item.Value,
                    Enabled = !item.ReadOnly,
                    BackColor = System.Drawing.Color.White,
                    Tag = item
                };
                top += 20;

                // A tooltip is made only for non-empty text and is kept so it can be disposed with
                // the control.
                if (!String.IsNullOrEmpty(item.ToolTip))
                {
                    var toolTip = new MonoToolTip();
                    toolTip.SetToolTip(checkBox, item.ToolTip);
                    m_toolTips.Add(toolTip);
                }

                ultraPanel1.ClientArea.Controls.Add(checkBox);
                m_checkedListBox.Add(checkBox);
                // The handler is attached after Checked is set, so filling in the initial values
                // does not write back to the options.
                checkBox.CheckedChanged += checkBox_CheckedChanged;
            }

            btnOK.Top = top;
            Height = top + btnOK.Height + 18;
        }

        /// <summary>
        /// Вызов события изменения Value в Choice
        /// </summary>
        /// <param name="sender">Объект отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            ((MCaseList.Option)((MonoCheckEditor)sender).Tag).Value = ((MonoCheckEditor)sender).Checked;
        }

        private void MCaseControl_Disposed(object sender, EventArgs e)
        {
            foreach (var item in m_toolTips)
            {
                item.Dispose();
            }
            m_toolTips.Clear();

            foreach (var item in m_checkedListBox)
            {
                item.CheckedChanged -= checkBox_CheckedChanged;
                item.Dispose();
            }
            m_checkedListBox.Clear();
        }

        /// <summary>
        /// Tag must already hold the editor service, or this cast fails.
        /// </summary>
        private void btnOK_Click_1(object sender, EventArgs e)
        {
            ((IWindowsFormsEditorService)Tag).CloseDropDown();
        }

        #region Дизайнер

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private MonoButton btnOK;

        private void InitializeComponent()
        {
            ultraPanel1 = new Allabex.Core.MonoControls.MonoPanel();
            btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
            ultraPanel1.ClientArea.SuspendLayout();
            ultraPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // ultraPanel1
            // 
            ultraPanel1.AutoScroll = true;
            // 
            // ultraPanel1.ClientArea
            // 
            ultraPanel1.ClientArea.Controls.Add(btnOK);
            ultraPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            ultraPanel1.Location = new System.Drawing.Point(0, 0);
            ultraPanel1.Name = "ultraPanel1";
            ultraPanel1.Size = new System.Drawing.Size(144, 63);
            ultraPanel1.TabIndex = 101;
            // 
            // btnOK
            // 
            btnOK.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left;
            btnOK.Location = new System.Drawing.Point(3, 37);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(50, 18);
            btnOK.TabIndex = 101;
            btnOK.Text = "ОК";
            btnOK.Click += btnOK_Click_1;
            // 
            // MCaseControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            Controls.Add(ultraPanel1);
            Name = "MCaseControl";
            Size = new System.Drawing.Size(144, 63);
            ultraPanel1.ClientArea.ResumeLayout(false);
            ultraPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
