using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Collections.Specialized;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Utils;
using Allabex.Core.Utils.WindowsAPI;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.Webservice.Lib;
using ICSharpCode.SharpZipLib.Zip;
using Allabex.Core.Logging;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Dialogs;

namespace Allabex.Core.MonoViews.UI
{
    public class ErrorLogView : NestedFormView, IErrorLogView
    {
        private const string ATTACH_FILTER = "Все файлы (*.*)|*|Zip архивы (*.zip)|*.zip";

        private bool m_archiveEmpty;
        private string m_configApp;
        private string m_configUpdate;
        private string m_logApp;
        private string m_logFile;
        private string m_logUpdate;
        private List<string> m_notAddedFiles;
        private MonoTextEditor uteAttachFile;
        private MonoCheckEditor uceAttach;
        private MonoLabel ultraLabel4;
        private MonoCheckEditor uceService;
        private MonoTextEditor uteVirtDir;
        private MonoTextEditor uteMsg;
        private MonoButton utbViewLog;
        private MonoCheckEditor uceApp;
        private MonoLabel ultraLabel3;
        private MonoTextEditor uteSubject;
        private KSPanel ksPanel1;
        private MonoButton utbSaveAs;
        private MonoButton utbSend;
        private MonoButton utbCancel;
        private MonoGroupBox ultraGroupBox1;
        private MonoLabel ultraLabel2;
        private MonoTextEditor uteEMail;
        private MonoLabel ultraLabel1;
        private IContainer components = null;

        public ErrorLogView()
        {
            InitializeComponent();
            Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("journal_error");
        }

        private bool AllowSend
        {
            get
            {
                return (!string.IsNullOrEmpty(uteMsg.Text) &&
                        !string.IsNullOrEmpty(uteEMail.Text));
            }
        }

        public override void Draw(IViewState viewState)
        {
            // Any other view state is ignored, and base.Draw is not called for it.
            if (!(viewState is ErrorLogViewState)) return;

            m_logApp = ((ErrorLogViewState)viewState).LogApp;
            m_logUpdate = ((ErrorLogViewState)viewState).LogUpdate;
            m_configUpdate = ((ErrorLogViewState)viewState).ConfigUpdate;
            m_configApp = ((ErrorLogViewState)viewState).ConfigApp;
            m_logFile = ((ErrorLogViewState)viewState).LogFile;

            uteEMail.Text = !ApplicationContext.Current.ProjectClassBuilt ? null : ApplicationContext.Current.ProjectClass.EmailAddress;
            // If no subject has been saved yet, the application name is used as the subject.
            uteSubject.Text = !string.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.MsgSubject)
                                  ? CustomSettings<SystemSettings, PlatformConfigSection>.Config.MsgSubject
                                  : CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName;
            uteMsg.Text = ((ErrorLogViewState)viewState).Message;
            uteVirtDir.Text = CustomSettings<SystemSettings, PlatformConfigSection>.Config.VirtualDir;

            uteVirtDir.ButtonsRight[0].Appearance.Image = ResourceProvider.ResourceProvider.LoadImage("open");
            uteAttachFile.ButtonsRight[0].Appearance.Image = ResourceProvider.ResourceProvider.LoadImage("open");

            // Users other than the general admin cannot untick the application log. They also do
            // not see the service log row.
            if (!ApplicationContext.Current.ConnectionSettings.UserIsGeneralAdmin)
            {
                uceApp.Enabled = false;
                uceService.Visible = false; 
                uteVirtDir.Visible = false;
                // The hidden virtual-directory row is 26 px high, so the attach row moves up and
                // the form shrinks by the same amount to close the gap.
                uceAttach.Top -= 26;
                uteAttachFile.Top -= 26;
                Size = new Size(Size.Width, Size.Height - 26);
            }
            // Send needs both a message and a recipient. The TextChanged handlers keep this up to
            // date.
            utbSend.Enabled = AllowSend;

            base.Draw(viewState);
        }

        private void utbSend_Click(object sender, EventArgs e)
        {
            // The settings are saved before archiving, so the address, subject and virtual
            // directory are kept even if archiving fails afterwards.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.MsgAddress = uteEMail.Text;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.MsgSubject = uteSubject.Text;

            CustomSettings<SystemSettings, PlatformConfigSection>.Config.VirtualDir = uteVirtDir.Text;
            CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ForceSaveConfiguration();

            // This must run before archiving, because m_configApp is one of the files
            // GetFilesToArchive collects when the application log is checked.
            CreateConfigApp();
            if (!ArchiveFiles(m_logFile, GetFilesToArchive()))
                return;

            if (m_archiveEmpty)
            {
                ChooseBox.Show("Файлов журнала событий не найдено", "Внимание", ChooseIcons.Warning);
                return;
            }

            // The archive is attached and the mail client's own compose window is opened, so the
            // user sends the mail from there.
            SafeMAPINativeMethods mapi = new SafeMAPINativeMethods();

            mapi.AddAttachment(m_logFile);
            mapi.AddRecipientTo(uteEMail.Text);
            mapi.SendMailPopup(uteSubject.Text, uteMsg.Text);
        }

        private void utbSaveAs_Click(object sender, EventArgs e)
        {
            // The summary is rebuilt here too, so a saved archive has the same contents as a
            // mailed one.
            CreateConfigApp();
            if (!ArchiveFiles(m_logFile, GetFilesToArchive()))
                return;

            if (m_archiveEmpty)
            {
                ChooseBox.Show("Файлов журнала событий не найдено", "Внимание", ChooseIcons.Warning);
                return;
            }

            if (m_notAddedFiles.Count > 0)
            {
                var info = "Следующие файлы не добавлены в архив:";
                foreach (var file in m_notAddedFiles)
                {
                    info += "\r\n" + file;
                }
                ChooseBox.Show(info, "Внимание", ChooseIcons.Warning);
            }

            var save = new SaveFileDialog { FileName = Path.GetFileName(m_logFile), Filter = ATTACH_FILTER };
            if (save.ShowDialog() == MonoDialogResult.OK)
            {
                File.Copy(m_logFile, save.FileName, true);
            }
        }

        private void utbViewLog_Click(object sender, EventArgs e)
        {
            // The day's log name is LogFilePattern followed by today's yyyyMMdd. It is quoted so
            // that Notepad gets a path with spaces as a single argument.
            var logFileName = string.Format("\"{0}{1}\"", Loggers.LogFilePattern, DateTime.Now.ToString("yyyyMMdd"));
            ProcessStartInfo startInfo = new ProcessStartInfo("notepad", logFileName);
            Process.Start(startInfo);
        }

        private bool ArchiveFiles(string archiveFile, Dictionary<string, string> files)
        {
            m_notAddedFiles = new List<string>();
            var cnt = 0;
            try
            {
                // Any old archive is removed first so that ZipFile.Create starts a fresh file and
                // old entries are not carried over.
                if (File.Exists(archiveFile))
                    File.Delete(archiveFile);

                ZipFile z = ZipFile.Create(archiveFile);
                z.BeginUpdate();

                foreach (var file in files.Keys)
                {
                    if (!File.Exists(file))
                    {
                        // A missing file is recorded in m_notAddedFiles and does not stop
                        // archiving. Save As lists these files to the user.
                        m_notAddedFiles.Add(file);
                        continue;
                    }
                    // The whole file is read into memory. The dictionary value becomes the entry
                    // name inside the archive, which may differ from the file on disk.
                    z.Add(new MemoryStreamStaticDataSource(File.ReadAllBytes(file)), files[file]);
                    cnt++;
                }

                // The flag is set before committing, so an archive with no entries is still
                // written. Both callers stop when this flag is set.
                m_archiveEmpty = (cnt <= 0);

                z.CommitUpdate();
                z.Close();

                // True means only that no exception occurred. The callers check m_archiveEmpty
                // separately.
                return true;
            }
            catch (Exception e)
            {
                ErrorHelper.ShowAndLogError("Ошибка", "Ошибка при архивации журнала событий", e);
                return false;
            }
        }

        private void utbVirtDir_Click(object sender, EventArgs e)
        {
            var folder = new FolderBrowserDialog { SelectedPath = uteVirtDir.Text };
            if (folder.ShowDialog() == MonoDialogResult.OK)
            {
                uteVirtDir.Text = folder.SelectedPath;
                // Picking a folder also ticks the service log option.
                uceService.Checked = true;
            }
        }

        private void utbAttachFile_Click(object sender, EventArgs e)
        {
            using (var open = new OpenFileDialog { Filter = ATTACH_FILTER, FileName = Path.GetFileName(uteAttachFile.Text) })
            {
                if (open.ShowDialog() == MonoDialogResult.OK)
                {
                    uteAttachFile.Text = open.FileName;
                    // Picking a file also ticks the attach option.
                    uceAttach.Checked = true;
                }
            }
        }

        private void CreateConfigApp()
        {
            if (File.Exists(m_configApp))
                File.Delete(m_configApp);

            var sb = new StringBuilder();
            var tmp = ApplicationContext.Current;
            // Database info is still written when the project class is not built. In that case it
            // is passed null and no user info is written.
            if (tmp.ProjectClassBuilt) sb.AppendLine(tmp.ProjectClass.UserInfo).AppendLine().AppendLine(ProjectClass.GetDbInfo(tmp.ProjectClass));
            else sb.AppendLine(ProjectClass.GetDbInfo(null));
            sb.AppendLine(string.Format("WebService: {0}", CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer ? CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer + "   (" + ApplicationContext.Current.ServiceVersion + ")" : "-"))
            .AppendLine(string.Format("Cache     : {0}", CacheHelper.CacheInfo))
            .AppendLine()
            .AppendLine(tmp.DescribeEnvironment());

            StreamWriter stream = File.CreateText(m_configApp);
            stream.WriteLine(sb.ToString());
            stream.WriteLine();

            var arr = CustomSettings<SystemSettings, PlatformConfigSection>.Config.GetSettingsArray();
            // GetSettingsArray is read as flat name/value pairs, so the index steps by 2. Any name
            // containing "Passw" is skipped. For example, ["Server","db1","DbPassword","x"] writes
            // only "Server: db1".
            for (int i = 0; i < arr.Length; i += 2)
            {
                // Empty names are skipped together with their values, so the pairs stay aligned.
                if (string.IsNullOrEmpty(arr[i]) || arr[i].Contains("Passw"))
                    continue;
                stream.WriteLine(arr[i] + ": " + arr[i + 1]);
            }

            stream.Close();
        }

        private Dictionary<string, string> GetFilesToArchive()
        {
            var res = new Dictionary<string, string>();
            if (uceApp.Checked)
            {
                if (!string.IsNullOrEmpty(m_logApp))
                {
                    res.Add(m_logApp, Path.GetFileName(m_logApp));
                }

                if (!string.IsNullOrEmpty(m_logUpdate))
                {
                    res.Add(m_logUpdate, Path.GetFileName(m_logUpdate));
                }

                if (!string.IsNullOrEmpty(m_configApp))
                {
                    res.Add(m_configApp, Path.GetFileName(m_configApp));
                }

                if (!string.IsNullOrEmpty(m_configUpdate))
                {
                    // The update config is stored as its base name plus today's date in yyyyMMdd
                    // form and a ".config" extension, so it stays apart from the application
                    // config entry.
                    res.Add(m_configUpdate, Path.GetFileNameWithoutExtension(m_configUpdate) + DateTime.Now.ToString("yyyyMMdd") + ".config");
                }
            }

            if (uceService.Checked && !string.IsNullOrEmpty(uteVirtDir.Text))
            {
                if (Directory.Exists(Path.Combine(uteVirtDir.Text, "temp\\logs")))
                {
                    var sortedLogs = new OrderedDictionary();
                    foreach (var dirFile in Directory.GetFiles(Path.Combine(uteVirtDir.Text, "temp\\logs")))
                    {
                        // The entries keep the order Directory.GetFiles returns them in. The
                        // last-write time is only the key.
                        sortedLogs.Add(File.GetLastWriteTime(dirFile), dirFile);
                    }

                    var cnt = 0;
                    foreach (string file in sortedLogs.Values)
                    {
                        // Service logs go under a "web" folder inside the archive.
                        res.Add(file, Path.Combine("web", Path.GetFileName(file)));
                        // At most 10 service logs are added.
                        if (++cnt == 10)
                            break;
                    }
                }

                // web.config is added whenever the service box is checked, even without a logs
                // folder. If it is absent, it ends up in m_notAddedFiles.
                res.Add(Path.Combine(uteVirtDir.Text, "web.config"), "web\\web.config");
            }

            if (uceAttach.Checked && !string.IsNullOrEmpty(uteAttachFile.Text))
            {
                res.Add(uteAttachFile.Text, Path.GetFileName(uteAttachFile.Text));
            }

            return res;
        }

        /// <summary>
        /// Wraps an in-memory byte copy so that SharpZipLib can read an entry through
        /// IStaticDataSource.
        /// </summary>
        private class MemoryStreamStaticDataSource : IStaticDataSource, IDisposable
        {
            private MemoryStream m_stream;

            public MemoryStreamStaticDataSource(byte[] bytes)
            {
                MemoryStream = new MemoryStream(bytes);
                // The stream is rewound to the start so the zip writer reads the whole buffer.
                MemoryStream.Position = 0;
            }

            private MemoryStream MemoryStream
            {
                get { return m_stream; }
                set { m_stream = value; }
            }
            #region IDisposable Members

            public void Dispose()
            {
                if (MemoryStream != null)
                    MemoryStream.Dispose();
            }
            #endregion

            public Stream GetSource()
            {
                return MemoryStream;
            }
        }

        private void uteMsg_TextChanged(object sender, EventArgs e)
        {
            utbSend.Enabled = AllowSend;
        }

        private void uteEMail_TextChanged(object sender, EventArgs e)
        {
            utbSend.Enabled = AllowSend;
        }

        private void uceService_CheckedChanged(object sender, EventArgs e)
        {
            CheckeChanged();
            uteVirtDir.Enabled = uceService.Checked;
        }

        private void uceAttach_CheckedChanged(object sender, EventArgs e)
        {
            CheckeChanged();
            uteAttachFile.Enabled = uceAttach.Checked;
        }

        private void uceApp_CheckedChanged(object sender, EventArgs e)
        {
            CheckeChanged();
        }

        private void CheckeChanged()
        {
            // With nothing chosen to attach, both Send and Save As are disabled. Otherwise Save As
            // is enabled and Send still depends on AllowSend.
            if ((!uceApp.Checked)
                && (!uceService.Checked)
                && (!uceAttach.Checked))
            {
                utbSend.Enabled = false;
                utbSaveAs.Enabled = false;
            }
            else
            {
                utbSend.Enabled = AllowSend;
                utbSaveAs.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            var editorButton1 = new MonoEditorButton();
            var appearance1 = new MonoAppearance();
            var editorButton2 = new MonoEditorButton();
            var appearance2 = new MonoAppearance();
            var appearance3 = new MonoAppearance();
            this.uteAttachFile = new MonoTextEditor();
            this.uceAttach = new MonoCheckEditor();
            this.ultraLabel4 = new MonoLabel();
            this.uceService = new MonoCheckEditor();
            this.uteVirtDir = new MonoTextEditor();
            this.uteMsg = new MonoTextEditor();
            this.utbViewLog = new MonoButton();
            this.uceApp = new MonoCheckEditor();
            this.ultraLabel3 = new MonoLabel();
            this.uteSubject = new MonoTextEditor();
            this.ksPanel1 = new KSPanel();
            this.utbSaveAs = new MonoButton();
            this.utbSend = new MonoButton();
            this.utbCancel = new MonoButton();
            this.ultraGroupBox1 = new MonoGroupBox();
            this.ultraLabel2 = new MonoLabel();
            this.uteEMail = new MonoTextEditor();
            this.ultraLabel1 = new MonoLabel();
            // 
            // uteAttachFile
            // 
            this.uteAttachFile.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            appearance1.ImageHAlign = MonoHAlign.Center;
            editorButton1.Appearance = appearance1;
            editorButton1.Click += new MonoEditorButtonEventHandler(this.utbAttachFile_Click);
            this.uteAttachFile.ButtonsRight.Add(editorButton1);
            this.uteAttachFile.Enabled = false;
            this.uteAttachFile.Location = new Point(142, 259);
            this.uteAttachFile.Name = "uteAttachFile";
            this.uteAttachFile.Size = new Size(233, 21);
            this.uteAttachFile.TabIndex = 9;
            // 
            // uceAttach
            // 
            this.uceAttach.AutoSize = true;
            this.uceAttach.Location = new Point(9, 262);
            this.uceAttach.Name = "uceAttach";
            this.uceAttach.Size = new Size(53, 17);
            this.uceAttach.TabIndex = 8;
            this.uceAttach.Text = "Файл:";
            this.uceAttach.CheckedChanged += new EventHandler(this.uceAttach_CheckedChanged);
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Location = new Point(9, 189);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new Size(70, 14);
            this.ultraLabel4.TabIndex = 9;
            this.ultraLabel4.Text = "Прикрепить:";
            // 
            // uceService
            // 
            this.uceService.AutoSize = true;
            this.uceService.Location = new Point(9, 236);
            this.uceService.Name = "uceService";
            this.uceService.Size = new Size(111, 17);
            this.uceService.TabIndex = 6;
            this.uceService.Text = "Журнал сервиса:";
            this.uceService.CheckedChanged += new EventHandler(this.uceService_CheckedChanged);
            // 
            // uteVirtDir
            // 
            this.uteVirtDir.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            appearance2.ImageHAlign = MonoHAlign.Center;
            editorButton2.Appearance = appearance2;
            editorButton2.Click += new MonoEditorButtonEventHandler(this.utbVirtDir_Click);
            this.uteVirtDir.ButtonsRight.Add(editorButton2);
            this.uteVirtDir.Enabled = false;
            this.uteVirtDir.Location = new Point(142, 233);
            this.uteVirtDir.Name = "uteVirtDir";
            this.uteVirtDir.Size = new Size(233, 21);
            this.uteVirtDir.TabIndex = 7;
            // 
            // uteMsg
            // 
            this.uteMsg.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.uteMsg.Location = new Point(9, 92);
            this.uteMsg.Multiline = true;
            this.uteMsg.Name = "uteMsg";
            this.uteMsg.Size = new Size(366, 88);
            this.uteMsg.TabIndex = 3;
            this.uteMsg.TextChanged += new EventHandler(this.uteMsg_TextChanged);
            // 
            // utbViewLog
            // 
            this.utbViewLog.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            this.utbViewLog.Location = new Point(295, 205);
            this.utbViewLog.Name = "utbViewLog";
            this.utbViewLog.Size = new Size(80, 23);
            this.utbViewLog.TabIndex = 5;
            this.utbViewLog.Text = "Просмотр...";
            this.utbViewLog.Click += new EventHandler(this.utbViewLog_Click);
            // 
            // uceApp
            // 
            this.uceApp.AutoSize = true;
            this.uceApp.Checked = true;
            this.uceApp.CheckState = CheckState.Checked;
            this.uceApp.Location = new Point(9, 209);
            this.uceApp.Name = "uceApp";
            this.uceApp.Size = new Size(130, 17);
            this.uceApp.TabIndex = 4;
            this.uceApp.Text = "Журнал приложения";
            this.uceApp.CheckedChanged += new EventHandler(this.uceApp_CheckedChanged);
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.AutoSize = true;
            this.ultraLabel3.Location = new Point(9, 75);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new Size(69, 14);
            this.ultraLabel3.TabIndex = 7;
            this.ultraLabel3.Text = "Сообщение:";
            // 
            // uteSubject
            // 
            this.uteSubject.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.uteSubject.Location = new Point(65, 48);
            this.uteSubject.Name = "uteSubject";
            this.uteSubject.Size = new Size(310, 21);
            this.uteSubject.TabIndex = 2;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.utbSaveAs);
            this.ksPanel1.Controls.Add(this.utbSend);
            this.ksPanel1.Controls.Add(this.utbCancel);
            this.ksPanel1.Controls.Add(this.ultraGroupBox1);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new Size(397, 333);
            this.ksPanel1.TabIndex = 1;
            // 
            // utbSaveAs
            // 
            this.utbSaveAs.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.utbSaveAs.Location = new Point(229, 302);
            this.utbSaveAs.Name = "utbSaveAs";
            this.utbSaveAs.Size = new Size(80, 23);
            this.utbSaveAs.TabIndex = 11;
            this.utbSaveAs.Text = "Сохранить...";
            this.utbSaveAs.Click += new EventHandler(this.utbSaveAs_Click);
            // 
            // utbSend
            // 
            this.utbSend.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.utbSend.Location = new Point(143, 302);
            this.utbSend.Name = "utbSend";
            this.utbSend.Size = new Size(80, 23);
            this.utbSend.TabIndex = 10;
            this.utbSend.Text = "Отправить...";
            this.utbSend.Click += new EventHandler(this.utbSend_Click);
            // 
            // utbCancel
            // 
            this.utbCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.utbCancel.DialogResult = MonoDialogResult.Cancel;
            this.utbCancel.Location = new Point(315, 302);
            this.utbCancel.Name = "utbCancel";
            this.utbCancel.Size = new Size(75, 23);
            this.utbCancel.TabIndex = 12;
            this.utbCancel.Text = "Закрыть";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            appearance3.BackColorAlpha = MonoAlpha.Transparent;
            this.ultraGroupBox1.Appearance = appearance3;
            this.ultraGroupBox1.Controls.Add(this.uteAttachFile);
            this.ultraGroupBox1.Controls.Add(this.uceAttach);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox1.Controls.Add(this.uceService);
            this.ultraGroupBox1.Controls.Add(this.uteVirtDir);
            this.ultraGroupBox1.Controls.Add(this.uteMsg);
            this.ultraGroupBox1.Controls.Add(this.utbViewLog);
            this.ultraGroupBox1.Controls.Add(this.uceApp);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.uteSubject);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.uteEMail);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Location = new Point(8, 8);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new Size(382, 288);
            this.ultraGroupBox1.TabIndex = 36;
            this.ultraGroupBox1.Text = "Отправить отчет об ошибках";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new Point(9, 52);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new Size(35, 14);
            this.ultraLabel2.TabIndex = 4;
            this.ultraLabel2.Text = "Тема:";
            // 
            // uteEMail
            // 
            this.uteEMail.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.uteEMail.Location = new Point(65, 21);
            this.uteEMail.Name = "uteEMail";
            this.uteEMail.Size = new Size(310, 21);
            this.uteEMail.TabIndex = 1;
            this.uteEMail.TextChanged += new EventHandler(this.uteEMail_TextChanged);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new Point(9, 25);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new Size(35, 14);
            this.ultraLabel1.TabIndex = 1;
            this.ultraLabel1.Text = "Кому:";
            // 
            // ErrorLogView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Caption = "Журнал ошибок";
            this.Size = new Size(397, 333);
            this.Controls.Add(this.ksPanel1);
            this.Name = "ErrorLogView";
            this.Text = "Журнал ошибок";
        }

        #endregion
    }
}
