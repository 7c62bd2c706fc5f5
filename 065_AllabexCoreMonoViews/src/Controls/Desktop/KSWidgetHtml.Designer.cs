namespace Allabex.Core.MonoViews.Controls.Desktop
{
    partial class KSWidgetHtml
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.ksPanel2 = new KSPanel();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksPanel3 = new KSPanel();
            this.ksPanel1 = new KSPanel();
            this.btnRefresh = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.btnProperty = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ksPanel3.SuspendLayout();
            this.ksPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ksPanel2
            // 
            this.ksPanel2.AutoScroll = false;
            this.ksPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.ksPanel2.BorderStyle = Allabex.Core.MonoControls.MonoBorderStyle.FixedSingle;
            this.ksPanel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel2.Location = new System.Drawing.Point(0, 25);
            this.ksPanel2.Name = "ksPanel2";
            this.ksPanel2.Size = new System.Drawing.Size(302, 235);
            this.ksPanel2.TabIndex = 3;
            // 
            // ultraLabel1
            // 
            var appearance2 = new Allabex.Core.MonoControls.MonoAppearance();
            appearance2.BackColor = System.Drawing.Color.White;
            appearance2.TextHAlignAsString = "Left";
            appearance2.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance2;
            this.ultraLabel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Left;
            this.ultraLabel1.Location = new System.Drawing.Point(0, 0);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(194, 25);
            this.ultraLabel1.TabIndex = 1;
            this.ultraLabel1.Text = "Наименование виджета";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            var appearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            appearance1.ImageBackgroundStyle = Allabex.Core.MonoControls.MonoImageBackgroundStyle.CenterOnButton;
            this.btnClose.Location = new System.Drawing.Point(281, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(20, 20);
            this.btnClose.TabIndex = 2;
            // 
            // ksPanel3
            // 
            this.ksPanel3.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left)
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ksPanel3.AutoScroll = false;
            this.ksPanel3.BackColor = System.Drawing.Color.Transparent;
            this.ksPanel3.Controls.Add(this.ksPanel2);
            this.ksPanel3.Controls.Add(this.ksPanel1);
            this.ksPanel3.Location = new System.Drawing.Point(0, 0);
            this.ksPanel3.Name = "ksPanel3";
            this.ksPanel3.Size = new System.Drawing.Size(302, 260);
            this.ksPanel3.TabIndex = 2;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.BackColor = System.Drawing.Color.Transparent;
            this.ksPanel1.Controls.Add(this.btnRefresh);
            this.ksPanel1.Controls.Add(this.btnProperty);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Controls.Add(this.btnClose);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(302, 25);
            this.ksPanel1.TabIndex = 2;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.btnRefresh.Location = new System.Drawing.Point(243, 0);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(20, 20);
            this.btnRefresh.TabIndex = 4;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnProperty
            // 
            this.btnProperty.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
            this.btnProperty.Location = new System.Drawing.Point(262, 0);
            this.btnProperty.Name = "btnProperty";
            this.btnProperty.Size = new System.Drawing.Size(20, 20);
            this.btnProperty.TabIndex = 3;
            this.btnProperty.Click += new System.EventHandler(this.btnProperty_Click);
            // 
            // KSWidgetHtml
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Name = "KSVidgetHtml";
            this.Size = new System.Drawing.Size(310, 279);
            this.ksPanel3.ResumeLayout(false);
            this.ksPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        protected KSPanel ksPanel2;
        protected Allabex.Core.MonoControls.Misc.MonoButton btnClose;
        protected Allabex.Core.MonoControls.MonoLabel ultraLabel1;
        private KSPanel ksPanel3;
        private KSPanel ksPanel1;
        private Allabex.Core.MonoControls.Misc.MonoButton btnProperty;
        private Allabex.Core.MonoControls.Misc.MonoButton btnRefresh;

    }
}
