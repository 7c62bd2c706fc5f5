using System;
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.WinViews.Controls;
using Infragistics.Win;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
  /// <summary>
  /// Выбор каталога.
  /// </summary>
  public class FormServerFolder : Form
  {
    #region Fields
    private const string modeRoot = "root";
    private const string modeFolder = "folder";
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// режим работы диалога
    /// </summary>
    private readonly Mode m_mode;
    private string m_filter = "";
    private Infragistics.Win.Misc.UltraButton ubCancel;
    private Infragistics.Win.Misc.UltraButton ubOK;
    private System.Windows.Forms.ImageList ilTreeNode;
    private Allabex.Core.WinViews.Controls.KSPanel ksPanel1;
    private Infragistics.Win.Misc.UltraLabel ulFolderName;
    private Infragistics.Win.Misc.UltraLabel ulFullPath;
    private Infragistics.Win.UltraWinTree.UltraTree uTreePath;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor uteFolderName;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor uteFullPath;
    #endregion

    #region Инициализация

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServerFolder));
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      this.uteFolderName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.uteFullPath = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.ubCancel = new Infragistics.Win.Misc.UltraButton();
      this.ubOK = new Infragistics.Win.Misc.UltraButton();
      this.ilTreeNode = new System.Windows.Forms.ImageList(this.components);
      this.uTreePath = new Infragistics.Win.UltraWinTree.UltraTree();
      this.ksPanel1 = new Allabex.Core.WinViews.Controls.KSPanel();
      this.ulFullPath = new Infragistics.Win.Misc.UltraLabel();
      this.ulFolderName = new Infragistics.Win.Misc.UltraLabel();
      ((System.ComponentModel.ISupportInitialize)(this.uteFolderName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.uteFullPath)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.uTreePath)).BeginInit();
      this.ksPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // uteFolderName
      // 
      this.uteFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      appearance1.BackColor = System.Drawing.Color.White;
      this.uteFolderName.Appearance = appearance1;
      this.uteFolderName.BackColor = System.Drawing.Color.White;
      this.uteFolderName.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
      this.uteFolderName.Location = new System.Drawing.Point(123, 276);
      this.uteFolderName.Margin = new System.Windows.Forms.Padding(2);
      this.uteFolderName.MaxLength = 255;
      this.uteFolderName.Name = "uteFolderName";
      this.uteFolderName.ReadOnly = true;
      this.uteFolderName.ShowOverflowIndicator = true;
      this.uteFolderName.Size = new System.Drawing.Size(316, 21);
      this.uteFolderName.TabIndex = 1;
      // 
      // uteFullPath
      // 
      this.uteFullPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      appearance2.BackColor = System.Drawing.Color.White;
      this.uteFullPath.Appearance = appearance2;
      this.uteFullPath.BackColor = System.Drawing.Color.White;
      this.uteFullPath.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
      this.uteFullPath.Location = new System.Drawing.Point(123, 300);
      this.uteFullPath.Margin = new System.Windows.Forms.Padding(2);
      this.uteFullPath.Name = "uteFullPath";
      this.uteFullPath.ReadOnly = true;
      this.uteFullPath.ShowOverflowIndicator = true;
      this.uteFullPath.Size = new System.Drawing.Size(316, 21);
      this.uteFullPath.TabIndex = 2;
      this.uteFullPath.ValueChanged += new System.EventHandler(this.uteFullPath_ValueChanged);
      // 
      // ubCancel
      // 
      this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2010Button;
      this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.ubCancel.Location = new System.Drawing.Point(364, 328);
      this.ubCancel.Margin = new System.Windows.Forms.Padding(2);
      this.ubCancel.Name = "ubCancel";
      this.ubCancel.Size = new System.Drawing.Size(75, 23);
      this.ubCancel.TabIndex = 4;
      this.ubCancel.Text = "Отмена";
      // 
      // ubOK
      // 
      this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2010Button;
      this.ubOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.ubOK.Enabled = false;
      this.ubOK.Location = new System.Drawing.Point(284, 328);
      this.ubOK.Margin = new System.Windows.Forms.Padding(2);
      this.ubOK.Name = "ubOK";
      this.ubOK.Size = new System.Drawing.Size(75, 23);
      this.ubOK.TabIndex = 3;
      this.ubOK.Text = "ОК";
      // 
      // ilTreeNode
      // 
      this.ilTreeNode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeNode.ImageStream")));
      this.ilTreeNode.TransparentColor = System.Drawing.Color.Transparent;
      this.ilTreeNode.Images.SetKeyName(0, "folder");
      this.ilTreeNode.Images.SetKeyName(1, "folderOpen");
      this.ilTreeNode.Images.SetKeyName(2, "blank");
      // 
      // uTreePath
      // 
      this.uTreePath.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right);
      this.uTreePath.ImageList = this.ilTreeNode;
      this.uTreePath.Location = new System.Drawing.Point(9, 10);
      this.uTreePath.Margin = new System.Windows.Forms.Padding(2);
      this.uTreePath.Name = "uTreePath";
      this.uTreePath.Size = new System.Drawing.Size(430, 261);
      this.uTreePath.TabIndex = 0;
      this.uTreePath.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.uTreePath_AfterSelect);
      this.uTreePath.AfterExpand += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.uTreePath_AfterExpand);
      // 
      // ksPanel1
      // 
      this.ksPanel1.AutoScroll = false;
      this.ksPanel1.Controls.Add(this.ulFullPath);
      this.ksPanel1.Controls.Add(this.ulFolderName);
      this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ksPanel1.Location = new System.Drawing.Point(0, 0);
      this.ksPanel1.Name = "ksPanel1";
      this.ksPanel1.Size = new System.Drawing.Size(448, 361);
      this.ksPanel1.TabIndex = 5;
      // 
      // ulFullPath
      // 
      this.ulFullPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      appearance3.BackColor = System.Drawing.Color.Transparent;
      appearance3.TextVAlignAsString = "Middle";
      this.ulFullPath.Appearance = appearance3;
      this.ulFullPath.AutoSize = true;
      this.ulFullPath.Location = new System.Drawing.Point(9, 301);
      this.ulFullPath.Margin = new System.Windows.Forms.Padding(2);
      this.ulFullPath.Name = "ulFullPath";
      this.ulFullPath.Size = new System.Drawing.Size(75, 14);
      this.ulFullPath.TabIndex = 3;
      this.ulFullPath.Text = "Полный путь:";
      // 
      // ulFolderName
      // 
      this.ulFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      appearance4.BackColor = System.Drawing.Color.Transparent;
      appearance4.TextVAlignAsString = "Middle";
      this.ulFolderName.Appearance = appearance4;
      this.ulFolderName.AutoSize = true;
      this.ulFolderName.Location = new System.Drawing.Point(9, 278);
      this.ulFolderName.Margin = new System.Windows.Forms.Padding(2);
      this.ulFolderName.Name = "ulFolderName";
      this.ulFolderName.Size = new System.Drawing.Size(80, 14);
      this.ulFolderName.TabIndex = 2;
      this.ulFolderName.Text = "Имя каталога:";
      // 
      // FormServerFolder
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(448, 361);
      this.Controls.Add(this.uTreePath);
      this.Controls.Add(this.ubOK);
      this.Controls.Add(this.ubCancel);
      this.Controls.Add(this.uteFullPath);
      this.Controls.Add(this.uteFolderName);
      this.Controls.Add(this.ksPanel1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(2);
      this.Name = "FormServerFolder";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Выбор каталога";
      this.Load += new System.EventHandler(this.FormBackUpFolder_Load);
      ((System.ComponentModel.ISupportInitialize)(this.uteFolderName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.uteFullPath)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.uTreePath)).EndInit();
      this.ksPanel1.ResumeLayout(false);
      this.ksPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
        }
    #endregion

    #endregion

    #region Public members
    public string FilePath {
      get {
        return uteFullPath.Text;
      }
    }
    /// <summary>
    /// Тип диалога: выбор каталога или файла.
    /// </summary>
    public enum Mode { folder, file }
    #endregion
    /// <summary>
    /// Конструктор класса.
    /// </summary>
    public FormServerFolder(Mode mode) {
      this.m_mode = mode;
      InitializeComponent();
    }
    /// <summary>
    /// Установить фильтр.
    /// </summary>
    public void SetFilter(string Filter) {
      m_filter = Filter;
    }
    #region event-хэндлеры
    /// <summary>
    /// Загрузка формы.
    /// </summary>
    private void FormBackUpFolder_Load(object sender, System.EventArgs e)
    {
      this.Text = (m_mode == Mode.file) ? "Выбор файла" : "Выбор каталога";
      GetAvailableMedia();
    }

    /// <summary>
    /// Получить доступные для использования каталоги.
    /// </summary>
    private void GetAvailableMedia() {
      try {
        DataSet ds = DBServerOperationsController.GetAvailableFolder(modeRoot, null);
        DataTable dt = ds.Tables[0];
        foreach (DataRow dr in dt.Rows) {
          DBSrvFolder rootNode = new DBSrvFolder(dr["name"].ToString(), dr["name"].ToString());
          rootNode.IsFolder = true;
          rootNode.LeftImages.Add(uTreePath.ImageList.Images[modeFolder]);
          GetSubNodes(rootNode);
          rootNode.Expanded = false;
          uTreePath.Nodes.Add(rootNode);
        }
      }
      catch (Exception ex) {
        Loggers.Main.Error("Ошибка GetAvailableMedia. ", ex);
        ChooseBox.Show("Не удалось получить список каталогов сервера.\r\n" + ex.Message, "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
      }
    }
    /// <summary>
    /// Получает имена подкаталогов или файлов
    /// </summary>
    private void GetSubNodes(DBSrvFolder rootNode) {
      try {
        DataSet ds = DBServerOperationsController.GetAvailableFolder(modeFolder, rootNode.Key);
        DataTable dt = ds.Tables[0];
        foreach (DataRow dr in dt.Rows) {

          Mode mode = (Mode) (int) dr["is_file"];
          string dirname = dr["subdirectory"].ToString();
          if (m_mode == Mode.file && m_filter != "" && mode == Mode.file) 
            if (!dirname.EndsWith(m_filter, StringComparison.InvariantCultureIgnoreCase)) continue;


          if (m_mode == Mode.file || mode == Mode.folder) {
            // сразу запишем в ключ узла полный путь
            DBSrvFolder node =
              new DBSrvFolder(string.Format("{0}{1}\\", rootNode.Key, dr["subdirectory"]), dr["subdirectory"].ToString());
            node.IsFolder = (int) dr["is_file"] == 0; // каталог - если is_file == false
            if (mode == Mode.folder)
              node.LeftImages.Add(uTreePath.ImageList.Images[modeFolder]);
            else
              node.LeftImages.Add(uTreePath.ImageList.Images["blank"]);
            rootNode.Nodes.Add(node);
          }
        }
        rootNode.IsSubNodesLoaded = true;
      }
      catch (Exception ex) {
        Loggers.Main.Error("Ошибка построения узлов. ", ex);
      }
    }

    /// <summary>
    /// Раскрытие элементов дерева.
    /// </summary>
    private void uTreePath_AfterExpand(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e) {
      DBSrvFolder rootNode = (DBSrvFolder)e.TreeNode;
      foreach (DBSrvFolder node in rootNode.Nodes) {
        if (!node.IsSubNodesLoaded) {
          GetSubNodes(node);
        }
      }
    }

    /// <summary>
    /// Выбор элемента дерева.
    /// </summary>
    private void uTreePath_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e) {
      Infragistics.Win.UltraWinTree.UltraTree _sender = (Infragistics.Win.UltraWinTree.UltraTree)sender;
      DBSrvFolder node = (DBSrvFolder)_sender.ActiveNode;
      if (m_mode == Mode.file && node.IsFolder) {
        uteFolderName.Text = ""; 
        uteFullPath.Text = "";
        return;
      }
      uteFolderName.Text = node.Text;
      uteFullPath.Text = node.Key;
      if (m_mode == Mode.file) {
        uteFullPath.Text = uteFullPath.Text.TrimEnd(new char[] { '\\' });
      }
        
    }
    #endregion

    private void uteFullPath_ValueChanged(object sender, EventArgs e) {
      ubOK.Enabled = !string.IsNullOrEmpty(uteFullPath.Text);
    }
  }
}
