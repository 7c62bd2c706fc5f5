/*
 * Creates a test copy of an existing database on the server by backing it up and restoring the
 * backup under a new name. When the form loads, a background check confirms that the source
 * database exists. A second background query then fetches a folder, which prefills both path
 * fields, and the name field is set to "<source>_test". The OK button re-reads the fields and
 * checks that the new name is free. It then runs one background operation that backs up the
 * source, reads its file list, restores into new files and optionally deletes the backup. Each
 * step replaces m_bgHandler, and the next completion callback reads its Result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
  /// <summary>
  /// Форма создания тестовой БД.
  /// </summary>
  public class FormCreateTestDataBase : Form
  {
    /// <summary>
    /// Combined with ".htm" in the constructor to name the help topic that both help handlers open.
    /// </summary>
    private const string HELP_ID = "26010201030203";
    /// <summary>
    /// Source database name, fixed for the form's lifetime; the checks, the backup, the file list
    /// and the backup file name are all built from it.
    /// </summary>
    private readonly string m_dataBaseName;
    /// <summary>
    /// Handler of the current background step; each step overwrites it, so completion callbacks
    /// read Result from the handler that just finished.
    /// </summary>
    private IBackgroundHandler m_bgHandler;
    /// <summary>
    /// Name used for the restore and returned through NewDbName; it defaults to the source name
    /// plus "_test" and GetNames overwrites it from the editor before the OK flow starts.
    /// </summary>
    private string m_testDataBaseName;
    /// <summary>
    /// Folder for the backup file; the file name is appended to it by plain concatenation, with no
    /// separator inserted.
    /// </summary>
    private string m_backUpFilePath;
    /// <summary>
    /// Folder for the restored data files, prefixed directly to each generated file name inside
    /// CreatingTestDb.
    /// </summary>
    private string m_dataBaseFilePath;
    /// <summary>
    /// Value returned when the children are disabled and passed back when they are re-enabled; it
    /// stays null until a step stores it.
    /// </summary>
    private string[] m_skipControls = null;

    /// <summary>
    /// Имя созданной БД.
    /// </summary>
    public string NewDbName { get; private set; }

    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="dataBaseName">Имя БД для создания тестовой.</param>
    public FormCreateTestDataBase(string dataBaseName)
    {
      InitializeComponent();
      
      // определим исходное имя БД
      m_dataBaseName = dataBaseName;
      
      // определим кнопки редактирования для ввода путей на БД и бэкапа
      var ubExplorerBackUp = new EditorButton { Text = "..." };
      // Both path editors are read-only, so these "..." buttons are the only way to change the
      // folders once the defaults arrive.
      ubExplorerBackUp.Click += ubExplorerBackUp_Click;
      uteBackUpFilePath.ButtonsRight.Add(ubExplorerBackUp);
      
      var ubExplorerTestDb = new EditorButton { Text = "..." };
      ubExplorerTestDb.Click += ubExplorerTestDb_Click;
      uteDbFilePath.ButtonsRight.Add(ubExplorerTestDb);
      
      // зададим чбокс по умолчанию.
      uceDeleteBackUpFile.Checked = true;

      HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
    }

    #region Обработка событий формы

    /// <summary>
    /// Обработка загрузки формы.
    /// </summary>
    private void FormCopyDataBase_Load(object sender, EventArgs e)
    {
      // запуск асинхронной операции проверки имени БД
      m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Progress, this, 102,
        new BackgroundHelper(CreatingTestDbMode, m_dataBaseName, "check_db_name"),
        new OnCompletedCommand(CheckingSourceDbCompleted),
        new OnFailedCommand(CheckingSourceDbFailed));
      // A null handler means no operation started, so the controls are left enabled and the form
      // stays as it is.
      if (m_bgHandler == null)
        return;

      this.SetChildsEnabled(false, m_skipControls);
      // Work continues in CheckingSourceDbCompleted or CheckingSourceDbFailed.
      m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных ...");
    }

    /// <summary>
    /// Операция для асинхронного выполнения команд.
    /// </summary>
    /// <param name="bghandler">Обрабочик операции.</param>
    /// <param name="result">РЕзультат работы обработчика.</param>
    /// <param name="arguments">Аргументы.</param>
    static bool CreatingTestDbMode(IBackgroundHandler bghandler, out object result, params object[] arguments)
    { 
      // arguments[0] is a database name and arguments[1] the mode string chosen by the caller; the
      // controller's return value becomes the handler's Result, and returning true reports
      // success.
      result = DBServerOperationsController.CreateTestDataBase((string)arguments[0], (string)arguments[1]);
      return true;
    }

    /// <summary>
    /// Обработка успешного завершения проверки исходной бд.
    /// Запуск асинхронной операции получения путей бэкапа и файлов БД.
    /// </summary>
    /// <param name="sender">Объект бэкграунда.</param>
    /// <param name="state">Состояние.</param>
    private void CheckingSourceDbCompleted(object sender, CompleteState state)
    {
      this.SetChildsEnabled(true, m_skipControls);
      // данные получаются сдесь
      var result = m_bgHandler.Result as DataTable;
      // A missing table or "0" in the first cell means the source is absent, so the form logs
      // this, tells the user and closes.
      if (result == null || result.Rows[0][0].ToString() == "0")
      {
        string message = string.Format("База данных '{0}' не существует!", m_dataBaseName);
        Loggers.Main.Error(message);
        ChooseBox.Show(message, "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
        Close();
        return;
      }
      
      // Default test name: source "Sales" gives "Sales_test", which the user may edit before
      // pressing OK.
      m_testDataBaseName = string.Format("{0}_test", m_dataBaseName);
      // запуск асинхронной операции получения путей бэкапа и файлов БД
      m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Progress, this, 102,
        new BackgroundHelper(CreatingTestDbMode, m_dataBaseName, "get_file_dir"),
        new OnCompletedCommand(LoadingBackupDataCompleted),
        new OnFailedCommand(LoadingBackupDataFailed));
      if (m_bgHandler == null)
        return;
      
      // Keeps what the disable call returns so that the completion or failure handler re-enables
      // the controls with the same value.
      m_skipControls = this.SetChildsEnabled(false);
      m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных ...");
    }

    /// <summary>
    /// Обработка неуспешного завершения проверки исходной бд.
    /// </summary>
    /// <param name="sender">Объект бэкграунда.</param>
    /// <param name="ex">Ошибка.</param>
    private void CheckingSourceDbFailed(object sender, Exception ex)
    {
      this.SetChildsEnabled(true, m_skipControls);
      
      string msg = string.Format("База данных '{0}' не существует!", m_dataBaseName);
      Loggers.Main.Error(msg, ex);
      ChooseBox.Show(msg, "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
      // A failed check is reported with the same "does not exist" text as a negative result, and
      // the form closes as well.
      Close();
    }

    /// <summary>
    /// Обработка успешного завершения получения данных бэкапа БД.
    /// Обновление представления.
    /// </summary>
    /// <param name="sender">Объект бэкграунда.</param>
    /// <param name="state">Состояние.</param>
    private void LoadingBackupDataCompleted(object sender, CompleteState state)
    {
      this.SetChildsEnabled(true, m_skipControls);
     
      var backupDataSet = m_bgHandler.Result as DataTable;
      // если данные результата пустые прервем выполнение
      if (backupDataSet == null)
      {
        Loggers.Main.Error("Не инициализирована инфомация тестовой БД.");
        return;
      }

      // The trimmed first cell supplies one folder, which becomes the default for both the backup
      // file and the data files.
      m_backUpFilePath = backupDataSet.Rows[0][0].ToString().Trim();
      m_dataBaseFilePath = m_backUpFilePath;
      
      this.UpdateView();
    }

    /// <summary>
    /// Обработка ошибки получения данных бэкапа.
    /// </summary>
    /// <param name="sender">Объект бэкграунда.</param>
    /// <param name="ex">Ошибка.</param>
    private void LoadingBackupDataFailed(object sender, Exception ex)
    {
      Loggers.Main.Error("Ошибка обновления инфомации тестовой БД. ", ex);
      this.SetChildsEnabled(true, m_skipControls);
    }

    /// <summary>
    /// Обновление представления формы.
    /// Отображение текущих данных.
    /// </summary>
    private void UpdateView()
    {
      // Copies fields into editors; GetNames goes the other way, and the browse handlers change a
      // field and then call this so the editor shows it.
      uteTestDbName.Text = m_testDataBaseName;
      uteBackUpFilePath.Text = m_backUpFilePath;
      uteDbFilePath.Text = m_dataBaseFilePath;
    }

    /// <summary>
    /// Чтение имени тестовой базы и путей из полей ввода.
    /// </summary>
    private void GetNames()
    {
      // Must run before the OK flow, because CreatingTestDb reads the test name and data folder
      // from these fields, not from its arguments.
      m_testDataBaseName = uteTestDbName.Text;
      m_backUpFilePath = uteBackUpFilePath.Text;
      m_dataBaseFilePath = uteDbFilePath.Text;
    }

    /// <summary>
    /// Выбор папки расположения файла бэкапа.
    /// </summary>
    private void ubExplorerBackUp_Click(object sender, EventArgs e)
    {
      // On any result other than OK the method returns before touching the field, so the previous
      // path stays.
      using (var dialog = new FormServerFolder(FormServerFolder.Mode.folder))
      {
        dialog.ShowDialog();
        if (dialog.DialogResult != DialogResult.OK)
          return;

        m_backUpFilePath = dialog.FilePath;
      }
      UpdateView();
    }

    /// <summary>
    /// Обработка нажатия кнопки выбора папки для размещения файлов тестовой БД.
    /// </summary>
    private void ubExplorerTestDb_Click(object sender, EventArgs e)
    {
      // Same pattern as the backup folder, but for the data-file folder used by CreatingTestDb.
      using (var dialog = new FormServerFolder(FormServerFolder.Mode.folder))
      {
        dialog.ShowDialog();
        if (dialog.DialogResult != DialogResult.OK)
          return;
        
        m_dataBaseFilePath = dialog.FilePath;
      }
      UpdateView();
    }

    /// <summary>
    /// Запуск операции создания бэкапа исходной БД и создание, востановление
    /// из бэкапа тестовой БД.
    /// </summary>
    private void ubOK_Click(object sender, EventArgs e)
    {
      // Обновление имен
      GetNames();
      // запуск асинхронной операции проверки имени БД
      m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Progress, this, 102,
        new BackgroundHelper(CreatingTestDbMode, m_testDataBaseName, "check_db_name"),
        new OnCompletedCommand(CheckTestDbCompleted),
        new OnFailedCommand(CheckTestDbFailed));
      // This check runs the same "check_db_name" mode against the edited test name rather than the
      // source.
      if (m_bgHandler == null)
        return;
      
      m_skipControls = this.SetChildsEnabled(false);
      m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет проверка имени БД...");
    }

    /// <summary>
    /// Обработка успешного завершения проверки имени БД.
    /// Запуск асинхронной операции создания бэкапа исходной БД.
    /// </summary>
    /// <param name="sender">Объект бэкграунда.</param>
    /// <param name="state">Состояние.</param>
    private void CheckTestDbCompleted(object sender, CompleteState state)
    {
      this.SetChildsEnabled(true, m_skipControls);

      DataTable result = (DataTable)m_bgHandler.Result;
      // Here a null table counts as "name is free", unlike the source check where null meant
      // missing; any first cell other than "0" blocks creation.
      bool testDbExists = result != null && result.Rows[0][0].ToString() != "0";
      if (testDbExists)
      {
        ChooseBox.Show("База данных с таким именем существует!", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
        return;
      }

      string curentDateStr;
      DateTime now = DateTime.Now;
      // The stamp has twelve digits to the minute; the backup name below joins folder, source
      // name, "_", stamp and ".bak", so folder "D:\Bak\" and source "Sales" give "D:\Bak\Sales_"
      // plus the stamp plus ".bak".
      curentDateStr = now.ToString("yyyyMMddHHmm");
      
      // имя файла бэкапа для тестовой БД
      string backupFileForTestDbName = string.Format("{0}{1}{2}{3}.bak", m_backUpFilePath, m_dataBaseName, '_', curentDateStr);

      // запуск асинхронной операции создания бэкапа исходной БД
      m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Progress, this, 102,
        new BackgroundHelper(CreatingTestDb, backupFileForTestDbName, uceDeleteBackUpFile.Checked),
        new OnCompletedCommand(CreatingTestDbCompleted),
        new OnFailedCommand(CreatingTestDbFailed));
      // The checkbox state is read here and travels as the second argument, becoming the delete
      // flag in CreatingTestDb.
      if (m_bgHandler == null)
        return;
      
      m_skipControls = this.SetChildsEnabled(false);
      m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет создание бэкапа...");
    }

    /// <summary>
    /// Обработка неуспешного завершения проверки имени БД.
    /// </summary>
    /// <param name="sender">Объект бэкграунда.</param>
    /// <param name="exception">Ошибка.</param>
    private void CheckTestDbFailed(object sender, Exception exception)
    {
      this.SetChildsEnabled(true, m_skipControls);
      Loggers.Main.Error("Ошибка проверки имени БД. ", exception);
      ChooseBox.Show(string.Format("Ошибка проверки имени БД. \r\n{0}", exception.Message),
                     "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
    }

    /// <summary>
    /// Операция для асинхронного выполнения команд.
    /// 1. создает бэкап исходной БД
    /// 2. создает тестовую БД
    /// 3. удаляет бэкап исходной БД в случае если выбрана соответствующая настройка
    /// </summary>
    /// <param name="bghandler">Обрабочик операции.</param>
    /// <param name="result">РЕзультат работы обработчика.</param>
    /// <param name="arguments">Аргументы.</param>
    private bool CreatingTestDb(IBackgroundHandler bghandler, out object result, params object[] arguments)
    {
      // Runs inside the handler started in CheckTestDbCompleted; arguments[0] is the full backup
      // file path and arguments[1] the delete flag.
      string backUpDbFilename = (string)arguments[0];
      
      result = null;
      try
      {
        DBServerOperationsController.BackUpDataBase(m_dataBaseName, backUpDbFilename);
      }
      catch (Exception ex)
      {
        // Each step wraps its failure in an exception with its own message; CreatingTestDbFailed
        // shows that outer message.
        throw new Exception("Ошибка создания бэкапа. \r\n", ex);
      }

      DataTable backupFilenames;
      try
      {
        // Mode "get_sysfiles" yields rows that are read below through their "name" and "filename"
        // columns.
        backupFilenames = DBServerOperationsController.CreateTestDataBase(m_dataBaseName, "get_sysfiles");
      }
      catch (Exception ex)
      { 
        throw new Exception("Ошибка получения данных бэкапа. \r\n", ex);
      }

      if (backupFilenames == null)
        throw new Exception("Не инициализированный результат бэкапов. \r\n");

      // Maps each logical name from the "name" column to the new physical path passed to
      // RestoreDataBase.
      var dbFilenames = new Hashtable();
      // определить имена файлов базы   
      foreach (DataRow row in backupFilenames.Rows)
      {
        var fileInfo = new FileInfo(row["filename"].ToString());
        string filePrefix = "";
        int inc = 1;
        string fil;
        do
        {
          // Only the original extension is kept; the first try has no suffix, then "_1", "_2" and
          // so on until the path is unused, so with "D:\Data\" and "Sales_test" one .mdf and one
          // .ldf give "D:\Data\Sales_test.mdf" and "D:\Data\Sales_test.ldf", and a second .mdf
          // gets "D:\Data\Sales_test_1.mdf".
          fil = string.Format("{0}{1}{2}{3}", m_dataBaseFilePath, m_testDataBaseName, filePrefix, fileInfo.Extension);
          filePrefix = string.Format("_{0}", inc++);
        }
        while (dbFilenames.ContainsValue(fil));
        // A repeated logical name overwrites its earlier entry.
        dbFilenames[row["name"]] = fil;
      }

      try
      {
        // The restore uses the connection timeout from the application settings.
        DBServerOperationsController.RestoreDataBase(m_testDataBaseName, backUpDbFilename, dbFilenames, SQLAdminSettings.Instance.ConnectionTimeout);
      }
      catch (Exception ex)
      {
        throw new Exception("Ошибка восстановления бэкапа. ", ex);
      }

      // Deletion is reached only after a successful restore; if an earlier step throws, the backup
      // file stays.
      bool deleteBackup = (bool)arguments[1];
      if (deleteBackup)
      {
        try
        {
          DBServerOperationsController.DeleteFile(backUpDbFilename);
        }
        catch (Exception ex)
        {
          throw new Exception("Ошибка удаления бэкапа. ", ex);
        }
      }
      
      return true;
    }

    /// <summary>
    /// Обработка завершения создания тестовой БД.
    /// </summary>
    /// <param name="sender">Объект бэкграунда.</param>
    /// <param name="state">Состояние.</param>
    private void CreatingTestDbCompleted(object sender, CompleteState state)
    {
      this.SetChildsEnabled(true, m_skipControls);
      ChooseBox.Show("Тестовая база успешно создана!", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
      // NewDbName is set before DialogResult, so a caller that reads it after the dialog closes
      // sees the test name; setting DialogResult closes a form shown with ShowDialog.
      NewDbName = m_testDataBaseName;
      this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Обработка ошибок создания тестовой БД.
    /// </summary>
    /// <param name="sender">Объект бэкграунда.</param>
    /// <param name="ex">Ошибка.</param>
    private void CreatingTestDbFailed(object sender, Exception ex)
    {
      // The form stays open with its controls enabled, so the user can change the name or paths
      // and press OK again.
      this.SetChildsEnabled(true, m_skipControls);
      
      Loggers.Main.Error("Ошибка создания тестовой базы. ", ex);
      ChooseBox.Show(string.Format("Ошибка создания тестовой базы. \r\n{0}", ex.Message),
                                         "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
    }
    
    /// <summary>
    /// Открытие соответствующей справки.
    /// </summary>
    private void FormCreateTestDataBase_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      // Both help entry points open the topic registered in the constructor.
      HelpManager.ShowHelp(this);
    }

    /// <summary>
    /// Открытие соответствующей справки.
    /// </summary>
    private void FormCreateTestDataBase_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      HelpManager.ShowHelp(this);
    }

    #endregion

    #region Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateTestDataBase));
      this.ubOK = new Infragistics.Win.Misc.UltraButton();
      this.ubCancel = new Infragistics.Win.Misc.UltraButton();
      this.uteTestDbName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.uteBackUpFilePath = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.uteDbFilePath = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.ksPanel1 = new KSPanel();
      this.uceDeleteBackUpFile = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
      this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
      this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
      ((System.ComponentModel.ISupportInitialize)(this.uteTestDbName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.uteBackUpFilePath)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.uteDbFilePath)).BeginInit();
      this.ksPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.uceDeleteBackUpFile)).BeginInit();
      this.SuspendLayout();
      // 
      // ubOK
      // 
      this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003;
      this.ubOK.Location = new System.Drawing.Point(310, 147);
      this.ubOK.Margin = new System.Windows.Forms.Padding(2);
      this.ubOK.Name = "ubOK";
      this.ubOK.Size = new System.Drawing.Size(75, 23);
      this.ubOK.TabIndex = 3;
      this.ubOK.Text = "Выполнить";
      this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
      // 
      // ubCancel
      // 
      this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003;
      this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.ubCancel.Location = new System.Drawing.Point(390, 147);
      this.ubCancel.Margin = new System.Windows.Forms.Padding(2);
      this.ubCancel.Name = "ubCancel";
      this.ubCancel.Size = new System.Drawing.Size(75, 23);
      this.ubCancel.TabIndex = 4;
      this.ubCancel.Text = "Отмена";
      // 
      // uteTestDbName
      // 
      this.uteTestDbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.uteTestDbName.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
      this.uteTestDbName.Location = new System.Drawing.Point(9, 25);
      this.uteTestDbName.Margin = new System.Windows.Forms.Padding(2);
      this.uteTestDbName.Name = "uteTestDbName";
      this.uteTestDbName.ShowOverflowIndicator = true;
      this.uteTestDbName.Size = new System.Drawing.Size(456, 21);
      this.uteTestDbName.TabIndex = 0;
      // 
      // uteBackUpFilePath
      // 
      this.uteBackUpFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.uteBackUpFilePath.Appearance = appearance5;
      this.uteBackUpFilePath.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.uteBackUpFilePath.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
      this.uteBackUpFilePath.Location = new System.Drawing.Point(9, 68);
      this.uteBackUpFilePath.Margin = new System.Windows.Forms.Padding(2);
      this.uteBackUpFilePath.Name = "uteBackUpFilePath";
      this.uteBackUpFilePath.ReadOnly = true;
      this.uteBackUpFilePath.ShowOverflowIndicator = true;
      this.uteBackUpFilePath.Size = new System.Drawing.Size(456, 21);
      this.uteBackUpFilePath.TabIndex = 1;
      // 
      // uteDbFilePath
      // 
      this.uteDbFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      appearance6.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.uteDbFilePath.Appearance = appearance6;
      this.uteDbFilePath.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.uteDbFilePath.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
      this.uteDbFilePath.Location = new System.Drawing.Point(9, 111);
      this.uteDbFilePath.Margin = new System.Windows.Forms.Padding(2);
      this.uteDbFilePath.Name = "uteDbFilePath";
      this.uteDbFilePath.ReadOnly = true;
      this.uteDbFilePath.ShowOverflowIndicator = true;
      this.uteDbFilePath.Size = new System.Drawing.Size(456, 21);
      this.uteDbFilePath.TabIndex = 2;
      // 
      // ksPanel1
      // 
      this.ksPanel1.AutoScroll = false;
      this.ksPanel1.Controls.Add(this.uceDeleteBackUpFile);
      this.ksPanel1.Controls.Add(this.ultraLabel3);
      this.ksPanel1.Controls.Add(this.ultraLabel2);
      this.ksPanel1.Controls.Add(this.ultraLabel1);
      this.ksPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ksPanel1.Location = new System.Drawing.Point(0, 0);
      this.ksPanel1.Name = "ksPanel1";
      this.ksPanel1.Size = new System.Drawing.Size(477, 179);
      this.ksPanel1.TabIndex = 2;
      // 
      // uceDeleteBackUpFile
      // 
      appearance1.BackColor = System.Drawing.Color.Transparent;
      this.uceDeleteBackUpFile.Appearance = appearance1;
      this.uceDeleteBackUpFile.AutoSize = true;
      this.uceDeleteBackUpFile.BackColor = System.Drawing.Color.Transparent;
      this.uceDeleteBackUpFile.BackColorInternal = System.Drawing.Color.Transparent;
      this.uceDeleteBackUpFile.Location = new System.Drawing.Point(9, 137);
      this.uceDeleteBackUpFile.Name = "uceDeleteBackUpFile";
      this.uceDeleteBackUpFile.Size = new System.Drawing.Size(278, 17);
      this.uceDeleteBackUpFile.TabIndex = 0;
      this.uceDeleteBackUpFile.Text = "Удалить промежуточный файл резервной копии";
      // 
      // ultraLabel3
      // 
      appearance2.BackColor = System.Drawing.Color.Transparent;
      this.ultraLabel3.Appearance = appearance2;
      this.ultraLabel3.AutoSize = true;
      this.ultraLabel3.Location = new System.Drawing.Point(9, 94);
      this.ultraLabel3.Name = "ultraLabel3";
      this.ultraLabel3.Size = new System.Drawing.Size(328, 14);
      this.ultraLabel3.TabIndex = 2;
      this.ultraLabel3.Text = "Путь для размещения файлов БД относительно сервера БД:";
      // 
      // ultraLabel2
      // 
      appearance3.BackColor = System.Drawing.Color.Transparent;
      this.ultraLabel2.Appearance = appearance3;
      this.ultraLabel2.AutoSize = true;
      this.ultraLabel2.Location = new System.Drawing.Point(9, 49);
      this.ultraLabel2.Name = "ultraLabel2";
      this.ultraLabel2.Size = new System.Drawing.Size(396, 14);
      this.ultraLabel2.TabIndex = 1;
      this.ultraLabel2.Text = "Путь для размещения файла резервной копии относительно сервера БД:";
      // 
      // ultraLabel1
      // 
      appearance4.BackColor = System.Drawing.Color.Transparent;
      this.ultraLabel1.Appearance = appearance4;
      this.ultraLabel1.AutoSize = true;
      this.ultraLabel1.Location = new System.Drawing.Point(9, 6);
      this.ultraLabel1.Name = "ultraLabel1";
      this.ultraLabel1.Size = new System.Drawing.Size(106, 14);
      this.ultraLabel1.TabIndex = 0;
      this.ultraLabel1.Text = "Имя тестовой базы";
      // 
      // FormCreateTestDataBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.ubCancel;
      this.ClientSize = new System.Drawing.Size(477, 179);
      this.Controls.Add(this.uteDbFilePath);
      this.Controls.Add(this.uteBackUpFilePath);
      this.Controls.Add(this.uteTestDbName);
      this.Controls.Add(this.ubCancel);
      this.Controls.Add(this.ubOK);
      this.Controls.Add(this.ksPanel1);
      this.HelpButton = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(2);
      this.MaximizeBox = false;
      this.MinimumSize = new System.Drawing.Size(485, 213);
      this.Name = "FormCreateTestDataBase";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Создание тестовой БД";
      this.Load += new System.EventHandler(this.FormCopyDataBase_Load);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormCreateTestDataBase_HelpButtonClicked);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormCreateTestDataBase_HelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.uteTestDbName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.uteBackUpFilePath)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.uteDbFilePath)).EndInit();
      this.ksPanel1.ResumeLayout(false);
      this.ksPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.uceDeleteBackUpFile)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private UltraButton ubOK;
    private UltraButton ubCancel;
    private IContainer components;
    private UltraTextEditor uteTestDbName;
    /// <summary>
    /// Read-only path editors, filled only through UpdateView.
    /// </summary>
    private UltraTextEditor uteBackUpFilePath;
    private UltraTextEditor uteDbFilePath;
    private KSPanel ksPanel1;
    private UltraLabel ultraLabel1;
    private UltraLabel ultraLabel3;
    private UltraLabel ultraLabel2;
    private UltraCheckEditor uceDeleteBackUpFile;
    #endregion
  }
}
