/*
 * Shows the About dialog: Draw fills the labels and links from the application context, the
 * project class and the platform settings, and shows spinners where a value is still pending.
 * UpdateAppServerVersion and UpdateRegistrInfo later replace those spinners. Both undo the left
 * shift that Draw applied to the matching label, so they rely on Draw having shifted it first. The
 * Copy button swaps in a read-only text editor filled with the AboutInfo report. The banner
 * picture box paints the application name over its image in a shadowed font that shrinks to fit.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.IO;
using Allabex.Core.MonoControls;
using Allabex.Core.Configuration;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.UI;
using Allabex.Webservice.Lib;
using System.Diagnostics;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoViews.DebugTools;
using Allabex.Core.MonoViews.UI.Abstract;


namespace Allabex.Core.MonoViews.UI
{
    public partial class AboutView : NestedFormView, IAboutView
   {
        /// <summary>
        /// Raised with an empty EventArgs by linkComplexHistory_LinkClicked, and only when there
        /// are subscribers.
        /// </summary>
        public event EventHandler VersionHistoryOpen;
        /// <summary>
        /// Relative name, always combined with StartupPath; whether the file exists decides if the
        /// version in linkLabelHistory is clickable.
        /// </summary>
        const string HISTORY_FILE = "~history.txt";
        
        public AboutView()
        {
            InitializeComponent();
            // Each repaint of the banner draws the product name on top of the stretched image.
            ultraPictureBox1.Paint += ultraPictureBox1_Paint;

            // The panels opt out of application styling, and ksPanel4 gets white to match the
            // white editor docked inside it.
            ksPanel1.UseAppStyling = false;
            ksPanel2.UseAppStyling = false;
            ksPanel3.UseAppStyling = false;
            ksPanel4.UseAppStyling = false;
            ksPanel4.BackColor = Color.White;

            DebuggingTools.ShowTools(CommonUI.ToolbarsManager);
        }

        /// <summary>
        /// Builds the plain-text report shown by btCopy_Click. It reads labelName.Text and
        /// labelRegistr.Text, so it must be read before those labels are cleared.
        /// </summary>
        private string AboutInfo
        {
            get
            {
                // User info and database info are read only once the project class is built;
                // otherwise an empty line and a null project class are used.
                StringBuilder sb = new StringBuilder(labelName.Text)
                    .AppendLine().AppendLine("Версия " + ApplicationContext.Current.ApplicationVersion)
                    .AppendLine().AppendLine(!ApplicationContext.Current.ProjectClassBuilt ? string.Empty: ApplicationContext.Current.ProjectClass.UserInfo)
                    .AppendLine().AppendLine(ProjectClass.GetDbInfo(!ApplicationContext.Current.ProjectClassBuilt ? null : ApplicationContext.Current.ProjectClass))
                    .AppendLine(labelRegistr.Text)
                    .AppendLine("Кэш: " + CacheHelper.CacheInfo)
                    .AppendLine();

                if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline)
                {
                    sb.AppendLine("Включен автономный режим").AppendLine();
                }
                // The pending note is added while picProgress is visible; a null in String.Format
                // becomes empty. For example, AppServer "srv" with ServiceVersion "2.1" gives
                // "srv", a line break, then the version line.
                sb.AppendLine(string.Format("Сервер приложений: {0}", !CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer ? "не используется" :
                            String.Format("{0}\r\nВерсия           : {1}{2}", CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer, ApplicationContext.Current.ServiceVersion, !picProgress.Visible ? null : " (уточняется...)")))
					.AppendLine(string.Format("Прокси-сервер    : {0}", !CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy ? "не используется" :
                            (
								CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy ? "настройки Internet Explorer" : 
								CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServerHost 
							)))
                    .AppendLine();
                sb.Append(ApplicationContext.Current.DescribeEnvironment());

                return sb.ToString();
            }
        }
        private void linkLabel_LinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
        }
		private void ultraPictureBox1_Paint(object sender, PaintEventArgs e)
		{
            // Falls back to the product name when no user application name is configured or it is
            // empty.
            var s = !string.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName) ? CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName : Allabex.Core.MonoControls.Application.ProductName;

			Graphics g = e.Graphics;
            int size = 25;
			Font f = new Font("Tahoma", size, FontStyle.Bold);
            // Starts at 25 pt and drops one point per pass until the text fits the form width.
            // Each pass disposes the old font before the loop's update clause creates the next
            // one.
            for (; g.MeasureString(s, f).Width > Width && size > 0; f = new Font("Tahoma", size, FontStyle.Bold))
                { size--; f.Dispose(); }

            // Centers across the form width and within the picture box height. For example, Width
            // 448 and text 300 wide give x = 74.
            int startWidth = (Width - (int)g.MeasureString(s, f).Width) / 2;
            int startHeight = (ultraPictureBox1.Height - (int)g.MeasureString(s, f).Height) / 2;

			// The black copy offset by 2 px is drawn first, so the white text on top appears
			// shadowed.
			using (SolidBrush b = new SolidBrush(Color.Black))
				g.DrawString(s, f, b, startWidth + 2, startHeight + 2);
			using (SolidBrush b = new SolidBrush(Color.White))
				g.DrawString(s, f, b, startWidth, startHeight);

			f.Dispose();
		}

        public override void Draw(Allabex.Core.Views.ViewStates.IViewState viewState)
        {
            base.Draw(viewState);

            KeyDown += FormAbout_KeyDown;

            // The editor stays hidden until the Copy button shows the report.
            uteAbout.Visible = false;

            Icon =  ResourceProvider.ResourceProvider.LoadIcon("allabex");

            ApplicationContextState ctx = (ApplicationContextState)ApplicationContext.Current;
            ProjectClass client = !ctx.ProjectClassBuilt ? null : ctx.ProjectClass;
            // Uses the project title when a project class exists, otherwise the configured user
            // application name.
            labelName.Text = client == null ? CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName : client.Title;
            // Fills the "{0}" in the designer text. Because the text is replaced in place, a later
            // format finds no placeholder left.
            linkLabelHistory.Text = string.Format(linkLabelHistory.Text, ApplicationContext.Current.ApplicationVersion
			);
            // Offset 7 skips the prefix "Версия " (six letters and a space), so the link covers
            // just the version, e.g. chars 7 to 11 for "3.2.1". The link area is empty when the
            // history file is missing.
            linkLabelHistory.LinkArea = !File.Exists(Path.Combine(ApplicationContext.Current.StartupPath, HISTORY_FILE)) ? new MonoLinkArea(0, 0) : new MonoLinkArea(7, ApplicationContext.Current.ApplicationVersion.Length);
			
            labelCopyright.Text = ApplicationContext.Current.AppCopyright;
            labelServer.Text = "Сервер: " + ApplicationContext.Current.ConnectionSettings.Server;
            // Appends the xpks01.dll version only when a client exists and reports one.
            labelServer.Text += client == null || string.IsNullOrEmpty(client.XpksVersion) ? string.Empty : 
				string.Format("     (xpks01.dll: {0})", client.XpksVersion);
            labelDB.Text = !string.IsNullOrEmpty(ApplicationContext.Current.ConnectionSettings.DataBase) ? string.Format("База данных: {0} - {1}", ApplicationContext.Current.ConnectionSettings.DataBase, ApplicationContext.Current.ConnectionSettings.DisplayedUserName) : string.Empty;
            // Without a database version the label is blanked and unlinked; otherwise the full
            // version is formatted in and linked from offset 7, as above.
            if (client == null || string.IsNullOrEmpty(client.DbVersion))
            {
                linkHistoryVersion.Text = string.Empty;
                linkHistoryVersion.LinkArea = new MonoLinkArea(0, 0);
            }
            else
            {
                string fullDbVersion = client.DbFullVersion;
                linkHistoryVersion.Text = string.Format(linkHistoryVersion.Text, fullDbVersion);
                linkHistoryVersion.LinkArea = new MonoLinkArea(7, fullDbVersion.Length);
            }
            if (client != null && !string.IsNullOrEmpty(client.DbSpecification))
            {
                // The specification is bracketed after an existing version, or shown alone when
                // there is none.
                linkHistoryVersion.Text += !string.IsNullOrEmpty(linkHistoryVersion.Text) ? string.Format("     [{0}]", client.DbSpecification) : client.DbSpecification;
            }

            labelAppServer.Text = string.Empty;
            labelAppServerVersion.Text = string.Empty;
            picProgress.Visible = false;
            // Shows the server address and a spinner, shifting the version label right by the
            // spinner width plus 10 px. SetAppServerVersion fills in any version already known.
            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
            {
                labelAppServer.Text = "Сервер приложений: " + CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer;
                SetAppServerVersion();
                picProgress.Visible = true;
                labelAppServerVersion.Left += picProgress.Width + 10;
            }

            labelRegistr.Text = string.Empty;
            picProgress2.Visible = false;
            // Registration is marked as pending only for a built project class; UpdateRegistrInfo
            // resolves it.
            if (ApplicationContext.Current.ProjectClassBuilt)
            {
                labelRegistr.Text = "Регистрация: уточняется...";
                labelRegistr.Left += picProgress2.Width + 10;
                picProgress2.Visible = true;
            }

            labelPhone.Text = "Телефон: " + ResourceProvider.ResourceProvider.LoadString("About_Phone");
            var email = client != null && !string.IsNullOrEmpty(client.Email) ? client.Email : ResourceProvider.ResourceProvider.LoadString("About_Email");
            linkLabelEmail.Text = "Email: " + email;
            linkLabelEmail.Links.Clear();
            // Offset 7 matches "Email: ", so the link covers exactly the address. No link is added
            // when the address is empty.
            if (!string.IsNullOrEmpty(email))
                linkLabelEmail.Links.Add(7, email.Length, email);
            linkLabelEmail.LinkClicked += linkLabel_LinkClicked;
            var web = ResourceProvider.ResourceProvider.LoadString("About_Web");
            linkLabelWeb.Text = "Web: " + web;
            linkLabelWeb.Links.Clear();
            if (!string.IsNullOrEmpty(web))
                linkLabelWeb.Links.Add(5, web.Length, web);
            linkLabelWeb.LinkClicked += linkLabel_LinkClicked;


            // The whole representative block is hidden when there is no client or no broker name.
            if (client == null || string.IsNullOrEmpty(client.BrokerName))
            {
                labelBrokerName.Visible = false;
                labelBrokerPhone.Visible = false;
                linkLabelBrokerWeb.Visible = false;
                linkLabelBrokerEmail.Visible = false;
            }
            else
            {
                labelBrokerName.Text = string.Format("Представитель: {0}", client.BrokerName);
                // Long names are cut with an ellipsis, and the tooltip carries the full name.
                labelBrokerName.AutoEllipsis = true;
                var toolTip = new MonoToolTip();
                toolTip.SetToolTip(labelBrokerName, client.BrokerName);

                SizeF textSize;
                using (Graphics g = labelBrokerName.CreateGraphics()) { textSize = g.MeasureString(client.BrokerName, labelBrokerName.Font); }

                float inPixels;
                using (Graphics g = CreateGraphics()) { inPixels = this.labelBrokerName.Width * 72 / g.DpiX; g.Dispose(); }

                labelBrokerPhone.Text = string.Format("Телефон: {0}", client.BrokerPhone);
                var webBroker = client.BrokerWeb;
                linkLabelBrokerWeb.Text = string.Format("Web: {0}", webBroker);

                linkLabelBrokerWeb.Links.Clear();
                if (!string.IsNullOrEmpty(webBroker))
                    linkLabelBrokerWeb.Links.Add(5, webBroker.Length, webBroker);
                linkLabelBrokerWeb.LinkClicked += linkLabel_LinkClicked;

                var emailBroker = client.BrokerEmail;
                linkLabelBrokerEmail.Text = string.Format("Email: {0}", emailBroker);
                linkLabelBrokerEmail.Links.Clear();
                if (!string.IsNullOrEmpty(emailBroker))
                    linkLabelBrokerEmail.Links.Add(7, emailBroker.Length, emailBroker);
                linkLabelBrokerEmail.LinkClicked += linkLabel_LinkClicked;
            }
        }

        public void UpdateAppServerVersion(Exception error)
        {
            // Returns without changes when the form is not visible or is being disposed.
            if (!Visible || Disposing) return;

            picProgress.Visible = false;
            // Reverses the shift added in Draw, moving the label back over the hidden spinner.
            labelAppServerVersion.Left -= picProgress.Width + 10;
            // On success the version is read again from the context. On error only the color
            // changes, so the earlier text is kept.
            if (error == null)
                SetAppServerVersion();
            else
                labelAppServerVersion.ForeColor = Color.OrangeRed;
        }

        public void UpdateRegistrInfo(string info)
        { 
            if (!Visible || Disposing) return;
            picProgress2.Visible = false;
            // Reverses the shift added in Draw for the registration label.
            labelRegistr.Left -= picProgress2.Width + 10;
            labelRegistr.Visible = true;
            // A null argument is treated as a failed lookup.
            if (info == null)
            {
                labelRegistr.Text = "Ошибка при получении данных о регистрации";
                labelRegistr.ForeColor = Color.OrangeRed;
            }
            else
            {
                labelRegistr.Text = info;
            }
        }

        private void SetAppServerVersion()
        {
            if (!string.IsNullOrEmpty(ApplicationContext.Current.ServiceVersion))
            { 
                labelAppServerVersion.Text = "Версия " + ApplicationContext.Current.ServiceVersion;
                // Compares the client and server versions with System.Version. For example, 1.2.0
                // against 1.3.0 gives -1: the label turns firebrick and a background update
                // starts. Equal versions restore the default color. Strings that are not valid
                // versions make the Version constructor throw.
                int oldVersion = new Version(ApplicationContext.Current.ApplicationVersion).CompareTo(new Version(ApplicationContext.Current.ServiceVersion));
                labelAppServerVersion.ForeColor = oldVersion != 0 ? Color.Firebrick : Color.Empty;
                if (oldVersion < 0)
                    ((IMonoApplication)Allabex.Core.DomainControllers.SmartApplication.Instance).BackgroundApplicationUpdate();
            }
        }

        private void FormAbout_KeyDown(object sender, MonoKeyEventArgs e)
        {
            // Only Ctrl+O acts: it shows the debugging tools and closes the dialog. Ctrl+C and
            // Ctrl+H fall into empty branches.
            if (e.KeyCode == MonoKeys.C && e.Control)
            {
            }
            else if (e.KeyCode == MonoKeys.O && e.Control)
            {
                DebuggingTools.ShowTools(CommonUI.ToolbarsManager);
                Close();
            }
            else if (e.KeyCode == MonoKeys.H && e.Control)
            {
            }
        }

        private void linkAppHistory_LinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
            // Opens the history file next to the executable with the shell's default handler.
            Process.Start(Path.Combine(ApplicationContext.Current.StartupPath, HISTORY_FILE));
        }

        private void btCopy_Click(object sender, EventArgs e)
        {
            // BringToFront puts the editor over the labels in the same panel. The report is
            // assigned before labelName is cleared because AboutInfo reads that label. The Copy
            // button is then hidden.
            uteAbout.BringToFront();
            uteAbout.Visible = true;
            uteAbout.Font = new Font("Courier New",8);
            uteAbout.Text = AboutInfo;
            btCopy.Visible = false;
            labelName.Text = string.Empty;
        }

        private void linkComplexHistory_LinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
            // The null check prevents invoking the event with no subscribers.
            if (VersionHistoryOpen != null)
				VersionHistoryOpen(this, new EventArgs());
        }

    }
}
