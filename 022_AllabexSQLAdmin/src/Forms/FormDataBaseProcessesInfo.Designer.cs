namespace Allabex.SQLAdmin.Forms
{
    partial class FormDataBaseProcessesInfo
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataBaseProcessesInfo));
            this.ubRefresh = new Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubKill = new Infragistics.Win.Misc.UltraButton();
            this.lvProcessesInfo = new System.Windows.Forms.ListView();
            this.spid = new System.Windows.Forms.ColumnHeader();
            this.blocked = new System.Windows.Forms.ColumnHeader();
            this.openTran = new System.Windows.Forms.ColumnHeader();
            this.cpu = new System.Windows.Forms.ColumnHeader();
            this.DataBaseName = new System.Windows.Forms.ColumnHeader();
            this.loginName = new System.Windows.Forms.ColumnHeader();
            this.hostName = new System.Windows.Forms.ColumnHeader();
            this.status = new System.Windows.Forms.ColumnHeader();
            this.cmd = new System.Windows.Forms.ColumnHeader();
            this.ilProcImage = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // ubRefresh
            // 
            this.ubRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ubRefresh.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.ubRefresh.Location = new System.Drawing.Point(9, 378);
            this.ubRefresh.Margin = new System.Windows.Forms.Padding(2);
            this.ubRefresh.Name = "ubRefresh";
            this.ubRefresh.Size = new System.Drawing.Size(75, 23);
            this.ubRefresh.TabIndex = 2;
            this.ubRefresh.Text = "Обновить";
            this.ubRefresh.Click += new System.EventHandler(this.ubRefresh_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(688, 378);
            this.ubCancel.Margin = new System.Windows.Forms.Padding(2);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 4;
            this.ubCancel.Text = "Отмена";
            // 
            // ubKill
            // 
            this.ubKill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ubKill.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.ubKill.Location = new System.Drawing.Point(88, 378);
            this.ubKill.Margin = new System.Windows.Forms.Padding(2);
            this.ubKill.Name = "ubKill";
            this.ubKill.Size = new System.Drawing.Size(128, 23);
            this.ubKill.TabIndex = 3;
            this.ubKill.Text = "Завершить процесс";
            this.ubKill.Click += new System.EventHandler(this.ubKill_Click);
            // 
            // lvProcessesInfo
            // 
            this.lvProcessesInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvProcessesInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.spid,
            this.blocked,
            this.openTran,
            this.cpu,
            this.DataBaseName,
            this.loginName,
            this.hostName,
            this.status,
            this.cmd});
            this.lvProcessesInfo.FullRowSelect = true;
            this.lvProcessesInfo.GridLines = true;
            this.lvProcessesInfo.HideSelection = false;
            this.lvProcessesInfo.LabelWrap = false;
            this.lvProcessesInfo.Location = new System.Drawing.Point(9, 10);
            this.lvProcessesInfo.Margin = new System.Windows.Forms.Padding(2);
            this.lvProcessesInfo.MultiSelect = false;
            this.lvProcessesInfo.Name = "lvProcessesInfo";
            this.lvProcessesInfo.ShowGroups = false;
            this.lvProcessesInfo.Size = new System.Drawing.Size(755, 355);
            this.lvProcessesInfo.SmallImageList = this.ilProcImage;
            this.lvProcessesInfo.TabIndex = 1;
            this.lvProcessesInfo.UseCompatibleStateImageBehavior = false;
            this.lvProcessesInfo.View = System.Windows.Forms.View.Details;
            // 
            // spid
            // 
            this.spid.Text = "spid";
            this.spid.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spid.Width = 65;
            // 
            // blocked
            // 
            this.blocked.Text = "blocked";
            this.blocked.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.blocked.Width = 65;
            // 
            // openTran
            // 
            this.openTran.Text = "open_tran";
            this.openTran.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.openTran.Width = 65;
            // 
            // cpu
            // 
            this.cpu.Text = "cpu";
            this.cpu.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cpu.Width = 65;
            // 
            // DataBaseName
            // 
            this.DataBaseName.Text = "db_name";
            this.DataBaseName.Width = 130;
            // 
            // loginName
            // 
            this.loginName.Text = "login_name";
            this.loginName.Width = 130;
            // 
            // hostName
            // 
            this.hostName.Text = "host_name";
            this.hostName.Width = 130;
            // 
            // status
            // 
            this.status.Text = "status";
            this.status.Width = 130;
            // 
            // cmd
            // 
            this.cmd.Text = "cmd";
            this.cmd.Width = 225;
            // 
            // ilProcImage
            // 
            this.ilProcImage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilProcImage.ImageStream")));
            this.ilProcImage.TransparentColor = System.Drawing.Color.Transparent;
            this.ilProcImage.Images.SetKeyName(0, "Database_user");
            // 
            // FormDataBaseProcessesInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(772, 410);
            this.Controls.Add(this.lvProcessesInfo);
            this.Controls.Add(this.ubKill);
            this.Controls.Add(this.ubCancel);
            this.Controls.Add(this.ubRefresh);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormDataBaseProcessesInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "<APPTITLE>: Информация о процессах";
            this.Load += new System.EventHandler(this.FormDataBaseProcessesInfo_Load);
            this.ResumeLayout(false);

        }

        private Infragistics.Win.Misc.UltraButton ubRefresh;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Infragistics.Win.Misc.UltraButton ubKill;
        private System.Windows.Forms.ListView lvProcessesInfo;
        private System.Windows.Forms.ImageList ilProcImage;
        private System.Windows.Forms.ColumnHeader spid;
        private System.Windows.Forms.ColumnHeader blocked;
        private System.Windows.Forms.ColumnHeader openTran;
        private System.Windows.Forms.ColumnHeader cpu;
        private System.Windows.Forms.ColumnHeader DataBaseName;
        private System.Windows.Forms.ColumnHeader loginName;
        private System.Windows.Forms.ColumnHeader hostName;
        private System.Windows.Forms.ColumnHeader status;
        private System.Windows.Forms.ColumnHeader cmd;
    }
}
