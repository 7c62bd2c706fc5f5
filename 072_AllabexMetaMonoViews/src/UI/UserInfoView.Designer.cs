using System;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Meta.MonoViews.UI
{
  public class UserInfoView : Allabex.Core.MonoViews.UI.Abstract.NestedFormView, Allabex.Meta.Views.IUserInfoView
  {
    private const string PROFILE1 = "USER_INFO1";
    private const string PROFILE2 = "USER_INFO2";
    private KSPanel ksPanel1;
    private KSPanel ksPanel4;
    private KSPanel ksPanel3;
    private KSPanel ksPanel2;
    private KSPanel ksPanel6;
    private KSPanel ksPanel5;
    private MonoGridControl gridDocs;
    private KSPanel ksPanel8;
    private MonoGridControl gridInfo;
    private KSPanel ksPanel7;
    private MonoLabel ultraLabel4;
    private MonoButton btnOK;
    private MonoTextEditor uteCorr;
    private MonoTextEditor uteCorrName;
    private MonoTextEditor uteUser;
    private MonoLabel ultraLabel3;
    private MonoLabel ultraLabel2;
    private MonoLabel ultraLabel1;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public UserInfoView()
    {
      this.AutoScaleMode = AutoScaleMode.None;
      this.InitializeComponent();
      FormUtils.ScaleForm(this);
      FormUtils.SetPlatformSpecificFont(this);
      this.Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("about");
    }

    /// <summary>Отображает представление</summary>
    /// <param name="viewState">Состояние представления</param>
    public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
    {
      base.Draw(viewState);

      System.Data.DataSet ds = ((Allabex.Core.DomainObjects.UserInfoOutcome)(object)this.OutcomeInfo.Outcome).Data;
      bool corrInfo = ds.Tables[0].Rows.Count > 0 & ds.Tables[0].Columns.Contains("CORR_N") & ds.Tables[0].Columns.Contains("CCORR") & ds.Tables[0].Columns.Contains("CACCOUNT");

      this.uteUser.Text = Allabex.Core.Configuration.CustomSettings<Allabex.Core.Configuration.SystemSettings, Allabex.Core.Configuration.PlatformConfigSection>.Config.UserName;
      this.uteCorrName.Text = corrInfo ? ds.Tables[0].Rows[0]["CORR_N"].ToString() : "информация отсутствует";
      this.uteCorr.Text = corrInfo ? ds.Tables[0].Rows[0]["CCORR"].ToString() : "информация отсутствует";
      this.gridInfo.DataSource = ds.Tables[0];
      this.gridInfo.DataBind();
      GridUtils.ConfigureLite(this.gridInfo);
      MonoGridColumn col;
      foreach (var column in this.gridInfo.Columns)
      {
        col = column;
        if (col.Key.Equals("CORR_N", StringComparison.OrdinalIgnoreCase))
          col.Header.Caption = "Краткое наименование";
        else if (col.Key.Equals("CACCOUNT", StringComparison.OrdinalIgnoreCase))
          col.Header.Caption = "Счета пользователя";
        else
          col.Hidden = true;
      }

      this.gridDocs.DataSource = ds.Tables[1];
      this.gridDocs.DataBind();
      GridUtils.ConfigureLite(this.gridDocs);
      foreach (var column in this.gridDocs.Columns)
      {
        col = column;
        if (col.Key.Equals("MSG", StringComparison.OrdinalIgnoreCase))
          col.Header.Caption = "Статус";
        else if (col.Key.Equals("Count", StringComparison.OrdinalIgnoreCase))
          col.Header.Caption = "Количество";
        else
          col.Hidden = true;
      }
    }

    protected override void LoadProfile()
    {
      base.LoadProfile();

      GridUtils.LoadProfile(this.gridInfo, PROFILE1);
      GridUtils.LoadProfile(this.gridDocs, PROFILE2);
    }

    protected override void SaveProfile()
    {
      base.SaveProfile();

      GridUtils.SaveProfile(this.gridInfo, PROFILE1);
      GridUtils.SaveProfile(this.gridDocs, PROFILE2);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.ksPanel1 = new KSPanel();
      this.ksPanel4 = new KSPanel();
      this.ksPanel6 = new KSPanel();
      this.gridDocs = new MonoGridControl();
      this.ksPanel5 = new KSPanel();
      this.ultraLabel4 = new Allabex.Core.MonoControls.MonoLabel();
      this.ksPanel3 = new KSPanel();
      this.ksPanel8 = new KSPanel();
      this.gridInfo = new MonoGridControl();
      this.ksPanel7 = new KSPanel();
      this.uteCorr = new MonoTextEditor();
      this.uteCorrName = new MonoTextEditor();
      this.uteCorrName = new MonoTextEditor();
      this.uteUser = new MonoTextEditor();
      this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
      this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
      this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
      this.ksPanel2 = new KSPanel();
      this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
      this.ksPanel1.SuspendLayout();
      this.ksPanel4.SuspendLayout();
      this.ksPanel6.SuspendLayout();
      this.ksPanel5.SuspendLayout();
      this.ksPanel3.SuspendLayout();
      this.ksPanel8.SuspendLayout();
      this.ksPanel7.SuspendLayout();
      this.ksPanel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // ksPanel1
      // 
      this.ksPanel1.AutoScroll = false;
      this.ksPanel1.Controls.Add(this.ksPanel4);
      this.ksPanel1.Controls.Add(this.ksPanel3);
      this.ksPanel1.Controls.Add(this.ksPanel2);
      this.ksPanel1.Dock = MonoDockStyle.Fill;
      this.ksPanel1.Location = new System.Drawing.Point(0, 0);
      this.ksPanel1.Name = "ksPanel1";
      this.ksPanel1.Size = new System.Drawing.Size(624, 442);
      this.ksPanel1.TabIndex = 0;
      // 
      // ksPanel4
      // 
      this.ksPanel4.AutoScroll = false;
      this.ksPanel4.Controls.Add(this.ksPanel6);
      this.ksPanel4.Controls.Add(this.ksPanel5);
      this.ksPanel4.Dock = MonoDockStyle.Fill;
      this.ksPanel4.Location = new System.Drawing.Point(0, 231);
      this.ksPanel4.Name = "ksPanel4";
      this.ksPanel4.Padding = new Allabex.Core.MonoControls.MonoPadding(5);
      this.ksPanel4.Size = new System.Drawing.Size(624, 175);
      this.ksPanel4.TabIndex = 2;
      // 
      // ksPanel6
      // 
      this.ksPanel6.AutoScroll = false;
      this.ksPanel6.Controls.Add(this.gridDocs);
      this.ksPanel6.Dock = MonoDockStyle.Fill;
      this.ksPanel6.Location = new System.Drawing.Point(5, 31);
      this.ksPanel6.Name = "ksPanel6";
      this.ksPanel6.Size = new System.Drawing.Size(614, 139);
      this.ksPanel6.TabIndex = 1;
      // 
      // gridDocs
      // 
      this.gridDocs.Dock = MonoDockStyle.Fill;
      this.gridDocs.Location = new System.Drawing.Point(0, 0);
      this.gridDocs.Name = "gridDocs";
      this.gridDocs.Size = new System.Drawing.Size(614, 139);
      this.gridDocs.TabIndex = 2;
      // 
      // ksPanel5
      // 
      this.ksPanel5.AutoScroll = false;
      this.ksPanel5.Controls.Add(this.ultraLabel4);
      this.ksPanel5.Dock = MonoDockStyle.Top;
      this.ksPanel5.Location = new System.Drawing.Point(5, 5);
      this.ksPanel5.Name = "ksPanel5";
      this.ksPanel5.Size = new System.Drawing.Size(614, 26);
      this.ksPanel5.TabIndex = 0;
      // 
      // ultraLabel4
      // 
      this.ultraLabel4.AutoSize = true;
      this.ultraLabel4.Location = new System.Drawing.Point(3, 6);
      this.ultraLabel4.Name = "ultraLabel4";
      this.ultraLabel4.Size = new System.Drawing.Size(160, 14);
      this.ultraLabel4.TabIndex = 10;
      this.ultraLabel4.Text = "Информация по документам:";
      this.ultraLabel4.BackColor = System.Drawing.Color.Transparent;
      // 
      // ksPanel3
      // 
      this.ksPanel3.AutoScroll = false;
      this.ksPanel3.Controls.Add(this.ksPanel8);
      this.ksPanel3.Controls.Add(this.ksPanel7);
      this.ksPanel3.Dock = MonoDockStyle.Top;
      this.ksPanel3.Location = new System.Drawing.Point(0, 0);
      this.ksPanel3.Name = "ksPanel3";
      this.ksPanel3.Padding = new Allabex.Core.MonoControls.MonoPadding(5);
      this.ksPanel3.Size = new System.Drawing.Size(624, 231);
      this.ksPanel3.TabIndex = 1;
      // 
      // ksPanel8
      // 
      this.ksPanel8.AutoScroll = false;
      this.ksPanel8.Controls.Add(this.gridInfo);
      this.ksPanel8.Dock = MonoDockStyle.Fill;
      this.ksPanel8.Location = new System.Drawing.Point(5, 88);
      this.ksPanel8.Name = "ksPanel8";
      this.ksPanel8.Size = new System.Drawing.Size(614, 138);
      this.ksPanel8.TabIndex = 1;
      // 
      // gridInfo
      // 
      this.gridInfo.Dock = MonoDockStyle.Fill;
      this.gridInfo.Location = new System.Drawing.Point(0, 0);
      this.gridInfo.Name = "gridInfo";
      this.gridInfo.Size = new System.Drawing.Size(614, 138);
      this.gridInfo.TabIndex = 2;
      // 
      // ksPanel7
      // 
      this.ksPanel7.AutoScroll = false;
      this.ksPanel7.Controls.Add(this.uteCorr);
      this.ksPanel7.Controls.Add(this.uteCorrName);
      this.ksPanel7.Controls.Add(this.uteUser);
      this.ksPanel7.Controls.Add(this.ultraLabel3);
      this.ksPanel7.Controls.Add(this.ultraLabel2);
      this.ksPanel7.Controls.Add(this.ultraLabel1);
      this.ksPanel7.Dock = MonoDockStyle.Top;
      this.ksPanel7.Location = new System.Drawing.Point(5, 5);
      this.ksPanel7.Name = "ksPanel7";
      this.ksPanel7.Size = new System.Drawing.Size(614, 83);
      this.ksPanel7.TabIndex = 0;
      // 
      // uteCorr
      // 
      this.uteCorr.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
      this.uteCorr.Location = new System.Drawing.Point(98, 55);
      this.uteCorr.Name = "uteCorr";
      this.uteCorr.ReadOnly = true;
      this.uteCorr.Size = new System.Drawing.Size(516, 21);
      this.uteCorr.TabIndex = 8;
      // 
      // uteCorrName
      // 
      this.uteCorrName.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
      this.uteCorrName.Location = new System.Drawing.Point(98, 31);
      this.uteCorrName.Name = "uteCorrName";
      this.uteCorrName.ReadOnly = true;
      this.uteCorrName.Size = new System.Drawing.Size(516, 21);
      this.uteCorrName.TabIndex = 7;
      // 
      // uteUser
      // 
      this.uteUser.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
      this.uteUser.Location = new System.Drawing.Point(98, 7);
      this.uteUser.Name = "uteUser";
      this.uteUser.ReadOnly = true;
      this.uteUser.Size = new System.Drawing.Size(516, 21);
      this.uteUser.TabIndex = 5;
      // 
      // ultraLabel3
      // 
      this.ultraLabel3.AutoSize = true;
      this.ultraLabel3.Location = new System.Drawing.Point(3, 59);
      this.ultraLabel3.Name = "ultraLabel3";
      this.ultraLabel3.Size = new System.Drawing.Size(32, 14);
      this.ultraLabel3.TabIndex = 9;
      this.ultraLabel3.Text = "ИНН:";
      this.ultraLabel3.BackColor = System.Drawing.Color.Transparent;
      // 
      // ultraLabel2
      // 
      this.ultraLabel2.AutoSize = true;
      this.ultraLabel2.Location = new System.Drawing.Point(3, 35);
      this.ultraLabel2.Name = "ultraLabel2";
      this.ultraLabel2.Size = new System.Drawing.Size(86, 14);
      this.ultraLabel2.TabIndex = 6;
      this.ultraLabel2.Text = "Наименование:";
      this.ultraLabel2.BackColor = System.Drawing.Color.Transparent;
      // 
      // ultraLabel1
      // 
      this.ultraLabel1.AutoSize = true;
      this.ultraLabel1.Location = new System.Drawing.Point(3, 11);
      this.ultraLabel1.Name = "ultraLabel1";
      this.ultraLabel1.Size = new System.Drawing.Size(82, 14);
      this.ultraLabel1.TabIndex = 4;
      this.ultraLabel1.Text = "Пользователь:";
      this.ultraLabel1.BackColor = System.Drawing.Color.Transparent;
      // 
      // ksPanel2
      // 
      this.ksPanel2.AutoScroll = false;
      this.ksPanel2.Controls.Add(this.btnOK);
      this.ksPanel2.Dock = MonoDockStyle.Bottom;
      this.ksPanel2.Location = new System.Drawing.Point(0, 406);
      this.ksPanel2.Name = "ksPanel2";
      this.ksPanel2.Size = new System.Drawing.Size(624, 36);
      this.ksPanel2.TabIndex = 0;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
      this.btnOK.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
      this.btnOK.Location = new System.Drawing.Point(544, 2);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 7;
      this.btnOK.Text = "Закрыть";
      // 
      // UserInfoView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
      this.CancelButton = this.btnOK;
      this.Caption = "Информация о пользователе";
      this.Size = new System.Drawing.Size(624, 442);
      this.Controls.Add(this.ksPanel1);
      this.MinimumSize = new System.Drawing.Size(200, 200);
      this.Name = "UserInfoView";
      this.Text = "Информация о пользователе";
      this.ksPanel1.ResumeLayout(false);
      this.ksPanel4.ResumeLayout(false);
      this.ksPanel6.ResumeLayout(false);
      this.ksPanel5.ResumeLayout(false);
      this.ksPanel5.PerformLayout();
      this.ksPanel3.ResumeLayout(false);
      this.ksPanel8.ResumeLayout(false);
      this.ksPanel7.ResumeLayout(false);
      this.ksPanel7.PerformLayout();
      this.ksPanel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
