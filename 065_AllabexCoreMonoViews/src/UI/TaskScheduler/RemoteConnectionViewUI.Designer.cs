namespace Allabex.Core.MonoViews.UI.TaskScheduler
{
	partial class RemoteConnectionViewUI
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.utbOK = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.utbCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ultraGroupBox1 = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
			this.ultraOptionSet = new Allabex.Core.MonoControls.MonoGtkEditors.MonoOptionSet();
			this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
			Allabex.Core.MonoControls.MonoValueListItem monoValueListItem1 = new Allabex.Core.MonoControls.MonoValueListItem();
			Allabex.Core.MonoControls.MonoValueListItem monoValueListItem2 = new Allabex.Core.MonoControls.MonoValueListItem();
			this.uceHostName = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.utbOK);
			this.ksPanel1.Controls.Add(this.utbCancel);
			this.ksPanel1.Controls.Add(this.ultraGroupBox1);
			this.ksPanel1.Controls.Add(this.ultraLabel1);
			this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(484, 207);
			this.ksPanel1.TabIndex = 0;
			// 
			// utbOK
			// 
			this.utbOK.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.utbOK.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
			this.utbOK.Location = new System.Drawing.Point(316, 172);
			this.utbOK.Name = "utbOK";
			this.utbOK.Size = new System.Drawing.Size(75, 23);
			this.utbOK.TabIndex = 15;
			this.utbOK.Text = "ОК";
			this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
			// 
			// utbCancel
			// 
			this.utbCancel.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.utbCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
			this.utbCancel.Location = new System.Drawing.Point(397, 172);
			this.utbCancel.Name = "utbCancel";
			this.utbCancel.Size = new System.Drawing.Size(75, 23);
			this.utbCancel.TabIndex = 16;
			this.utbCancel.Text = "Отмена";
			this.utbCancel.Click += new System.EventHandler(this.utbCancel_Click);
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.ultraGroupBox1.Controls.Add(this.uceHostName);
			this.ultraGroupBox1.Controls.Add(this.ultraOptionSet);
			this.ultraGroupBox1.Location = new System.Drawing.Point(12, 41);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(460, 125);
			this.ultraGroupBox1.TabIndex = 1;
			this.ultraGroupBox1.Text = "Планировщик задач запущен:";
			// 
			// ultraOptionSet
			// 
			this.ultraOptionSet.BackColor = System.Drawing.Color.Transparent;
			this.ultraOptionSet.BackColor = System.Drawing.Color.Transparent;
			this.ultraOptionSet.BackColorInternal = System.Drawing.Color.Transparent;
			this.ultraOptionSet.BorderStyle = Allabex.Core.MonoControls.MonoUIElementBorderStyle.None;
			this.ultraOptionSet.CheckedIndex = 1;
			monoValueListItem1.DataValue = "Default Item";
			monoValueListItem1.DisplayText = "в текущем процессе";
			monoValueListItem2.DataValue = "ValueListItem1";
			monoValueListItem2.DisplayText = "как служба Windows на компьютере:";
			this.ultraOptionSet.Items.AddRange(new Allabex.Core.MonoControls.MonoValueListItem[] {
            monoValueListItem1,
            monoValueListItem2});
			this.ultraOptionSet.ItemSpacingVertical = 10;
			this.ultraOptionSet.Location = new System.Drawing.Point(15, 19);
			this.ultraOptionSet.Name = "ultraOptionSet";
			this.ultraOptionSet.Size = new System.Drawing.Size(439, 51);
			this.ultraOptionSet.TabIndex = 0;
			this.ultraOptionSet.Text = "как служба Windows на компьютере:";
			this.ultraOptionSet.TextIndentation = 1;
			this.ultraOptionSet.ValueChanged += new System.EventHandler(this.ultraOptionSet_ValueChanged);
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
			this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(460, 23);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Выберите расположение планировщика задач для конфигурирования";
			// 
			// uceHostName
			// 
			this.uceHostName.Location = new System.Drawing.Point(247, 46);
			this.uceHostName.Name = "uceHostName";
			this.uceHostName.Size = new System.Drawing.Size(202, 21);
			this.uceHostName.TabIndex = 2;
			// 
			// RemoteConnectionViewUI
			// 
			this.AcceptButton = this.utbOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.CancelButton = this.utbCancel;
			this.Size = new System.Drawing.Size(484, 207);
			this.Controls.Add(this.ksPanel1);
			this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RemoteConnectionViewUI";
			this.ShowInTaskbar = false;
			this.Text = "RemoteConnectionViewUI";

		}

		#endregion

		private Controls.KSPanel ksPanel1;
		private MonoControls.MonoLabel ultraLabel1;
		private MonoControls.Misc.MonoGroupBox ultraGroupBox1;
		private MonoControls.Misc.MonoButton utbOK;
		private MonoControls.Misc.MonoButton utbCancel;
		private MonoControls.MonoGtkEditors.MonoOptionSet ultraOptionSet;
		private MonoControls.MonoGtkEditors.MonoComboEditor uceHostName;

	}
}
