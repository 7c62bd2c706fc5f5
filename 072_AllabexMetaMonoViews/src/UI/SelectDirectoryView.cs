/*
 * Asks for the directory holding report templates after a template file was not found; the path
 * can be typed or picked with a folder browser. Draw receives the view state, keeps it and calls
 * Configure, which wires the handlers and fills the editor from InitDirectory. Save writes the
 * edited path back to InitDirectory with a trailing directory separator, Exit sets it to null, and
 * both close the form. The caller therefore reads the outcome from the same view state object.
 */
using System;
using System.IO;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Meta.Views.ViewStates;
using Allabex.Meta.Views;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Controls;
using Misc = Allabex.Core.MonoControls.Misc;

namespace Allabex.Meta.MonoViews.UI {
    public class SelectDirectoryView : NestedFormView, ISelectDirectoryView {

        public string Title {
            set {
                this.Text = value;
            }
        }

        public string Description {
            set {
                this.ultraLabel1.Text = value;
            }
        }

        public string Dir {
            get {
                string dir = this.txtDir.Text;
                return dir;
            }
            set {
                this.txtDir.Text = value;
            }
        }

        /// <summary>
        /// Shared with the caller: Save and Exit report the result by writing its InitDirectory.
        /// </summary>
        private SelectDirectoryViewState m_viewState;

        /// <summary>
        /// Holds the last result of PathFormate, which is then stored in the view state or shown in
        /// the editor.
        /// </summary>
        private string m_selectedDirectory;

        private KSPanel ksPanel1;
        private Misc.MonoButton btnSave;
        private Misc.MonoButton btnExit;
        private MonoLabel ultraLabel1;
        private MonoTextEditor txtDir;


        private System.ComponentModel.IContainer components = null;

        public SelectDirectoryView()
            : base() {
            this.InitializeComponent();
            this.Icon = ResourceProvider.LoadIcon("allabex");
        }

        public override void Draw(IViewState viewState) {
            base.Draw(viewState);
            m_viewState = (SelectDirectoryViewState)viewState;
            this.Configure();
        }

        /// <summary>
        /// Adds the browse button to the right of the editor and hooks the key and text handlers
        /// before the text is assigned, so the initial assignment already runs txtDir_TextChanged.
        /// </summary>
        public override void Configure() {
            MonoAppearance appear = new MonoAppearance();
            MonoEditorButton btn = new MonoEditorButton();
            appear.Image = ResourceProvider.LoadImage("open");
            appear.ImageHAlign = Allabex.Core.MonoControls.MonoHAlign.Center;
            btn.Appearance = appear;
            btn.Click += editorButton2_Click;
            this.txtDir.ButtonsRight.Add(btn);
            this.txtDir.TextChanged += txtDir_TextChanged;
            txtDir.KeyDown += txtDir_KeyDown;
            KeyPress += SelectDirectoryView_KeyPress;
            if (!string.IsNullOrEmpty(m_viewState.Caption)) {
                this.Text = m_viewState.Caption;
            }
            if (!string.IsNullOrEmpty(m_viewState.Question)) {
                this.ultraLabel1.Text = m_viewState.Question;
            }
            // Because the text now equals InitDirectory, txtDir_TextChanged greys it and disables
            // the Save button until the user edits the path.
            this.txtDir.Text = m_viewState.InitDirectory;
            // The label ends up showing this not-found message built from GetFullPath, with the
            // hint on a second line.
            ultraLabel1.Text = string.Format("Файл отчета {0} не найден.{1}Проверьте путь к каталогу с шаблонами или имя шаблона.",
                GetFullPath(), System.Environment.NewLine);
        }

        /// <summary>
        /// Joins directory and template name, falling back to whichever one is present; for example
        /// "/home/u/templates" and "report.frx" give "/home/u/templates/report.frx".
        /// </summary>
        private string GetFullPath() {
            string path;
            if (string.IsNullOrEmpty(m_viewState.InitDirectory)) {
                path = m_viewState.NameTemplate;
            } else if (string.IsNullOrEmpty(m_viewState.NameTemplate)) {
                path = m_viewState.InitDirectory;
            } else {
                path = Path.Combine(m_viewState.InitDirectory, m_viewState.NameTemplate);
            }
            return path;
        }

        public void InputDir() {
            this.btnSave.Text = "OK";
            this.btnExit.Text = "Отмена";
        }

        // Обработчики событий

        private void editorButton2_Click(object sender, Allabex.Core.MonoControls.MonoGtkEditors.MonoEditorButtonEventArgs e) {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog {
                Description = "Выберите каталог с шаблонами",
                ShowNewFolderButton = true,
                RootFolder = Environment.SpecialFolder.MyComputer,
            }) {
                folderBrowserDialog.ShowDialog();
                // A non-empty selection is trimmed and given a trailing separator. It then
                // replaces the editor text, which fires txtDir_TextChanged.
                if (!string.IsNullOrEmpty(folderBrowserDialog.SelectedPath)) {
                    this.PathFormate(folderBrowserDialog.SelectedPath.Trim());
                    this.txtDir.Text = m_selectedDirectory;
                }
            }
        }

        /// <summary>
        /// Makes the path end with the separator: "/home/u/templates" becomes "/home/u/templates/",
        /// a path already ending in the separator is kept, and null or empty input yields an empty
        /// string.
        /// </summary>
        private void PathFormate(string path) {
            if (string.IsNullOrEmpty(path)) {
                m_selectedDirectory = "";
                return;
            }
            m_selectedDirectory = path;
            if (!m_selectedDirectory.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                m_selectedDirectory = string.Format("{0}{1}", m_selectedDirectory, Path.DirectorySeparatorChar);
            }
        }

        private void btnSave_Click(object sender, EventArgs e) {
            Save();
        }

        /// <summary>
        /// Enter in the editor also lands here. With a view state, the editor text is normalized
        /// and stored in InitDirectory for the caller.
        /// </summary>
        private void Save() {
            if (m_viewState == null) {
                Dir = this.txtDir.Text;
            } else {
                this.PathFormate(this.txtDir.Text);
                m_viewState.InitDirectory = m_selectedDirectory;
            }
            this.Close();
        }

        private void btnExit_Click(object sender, EventArgs e) {
            Exit();
        }

        /// <summary>
        /// Null in both Dir and InitDirectory is the cancel signal; Escape on the form and the exit
        /// button both come here.
        /// </summary>
        private void Exit() {
            Dir = null;
            if (m_viewState != null) {
                m_viewState.InitDirectory = null;
            }
            this.Close();
        }

        private void SelectDirectoryView_KeyPress(object sender, MonoKeyPressEventArgs e) {
            if (e.KeyChar == 27) {
                Exit();
            }
        }

        private void txtDir_KeyDown(object sender, MonoKeyEventArgs e) {
            if (e.KeyCode == MonoKeys.Return) {
                Save();
            }
        }
        /// <summary>
        /// Grey text and a disabled Save button mean the editor still holds InitDirectory
        /// unchanged; any difference turns the text black and enables Save. m_viewState is assigned
        /// in Draw before Configure hooks this handler.
        /// </summary>
        private void txtDir_TextChanged(object sender, EventArgs e) {
            txtDir.Appearance.ForeColor = m_viewState.InitDirectory != txtDir.Text
                ? System.Drawing.Color.Black
                : System.Drawing.Color.Gray;
            btnSave.Enabled = m_viewState.InitDirectory != txtDir.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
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
            this.ksPanel1 = new KSPanel();
            this.txtDir = new MonoTextEditor();
            this.ultraLabel1 = new MonoLabel();
            this.btnExit = new Misc.MonoButton();
            this.btnSave = new Misc.MonoButton();
            ((Allabex.Core.MonoControls.MonoContainerControl)(this.ksPanel1)).AutoScroll = false;
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).Controls.Add((Allabex.Core.MonoControls.MonoControl)(this.txtDir));
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).Controls.Add((Allabex.Core.MonoControls.MonoControl)(this.ultraLabel1));
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).Controls.Add((Allabex.Core.MonoControls.MonoControl)(this.btnExit));
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).Controls.Add((Allabex.Core.MonoControls.MonoControl)(this.btnSave));
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).Location = new System.Drawing.Point(0, 0);
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).Name = "ksPanel1";
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).Size = new System.Drawing.Size(466, 125);
            ((Allabex.Core.MonoControls.MonoControl)(this.ksPanel1)).TabIndex = 0;
            // txtDir
            ((Allabex.Core.MonoControls.MonoControl)(this.txtDir)).Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right);
            ((Allabex.Core.MonoControls.MonoControl)(this.txtDir)).Location = new System.Drawing.Point(12, 56);
            ((Allabex.Core.MonoControls.MonoControl)(this.txtDir)).Name = "txtDir";
            ((Allabex.Core.MonoControls.MonoControl)(this.txtDir)).Size = new System.Drawing.Size(442, 21);
            ((Allabex.Core.MonoControls.MonoControl)(this.txtDir)).TabIndex = 3;
            // ultraLabel1
            ((Allabex.Core.MonoControls.MonoControl)(this.ultraLabel1)).Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right);
            ((Allabex.Core.MonoControls.MonoControl)(this.ultraLabel1)).Location = new System.Drawing.Point(12, 12);
            ((Allabex.Core.MonoControls.MonoControl)(this.ultraLabel1)).Name = "ultraLabel1";
            ((Allabex.Core.MonoControls.MonoControl)(this.ultraLabel1)).Size = new System.Drawing.Size(442, 39);
            ((Allabex.Core.MonoControls.MonoControl)(this.ultraLabel1)).TabIndex = 2;
            ((Allabex.Core.MonoControls.MonoControl)(this.ultraLabel1)).Text = ".";
            // btnExit
            ((Allabex.Core.MonoControls.MonoControl)(this.btnExit)).Anchor = (Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right);
            ((Allabex.Core.MonoControls.MonoControl)(this.btnExit)).Location = new System.Drawing.Point(379, 90);
            ((Allabex.Core.MonoControls.MonoControl)(this.btnExit)).Name = "btnExit";
            ((Allabex.Core.MonoControls.MonoControl)(this.btnExit)).Size = new System.Drawing.Size(75, 23);
            ((Allabex.Core.MonoControls.MonoControl)(this.btnExit)).TabIndex = 1;
            ((Allabex.Core.MonoControls.MonoControl)(this.btnExit)).Text = "Выход";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // btnSave
            ((Allabex.Core.MonoControls.MonoControl)(this.btnSave)).Anchor = (Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right);
            ((Allabex.Core.MonoControls.MonoControl)(this.btnSave)).Location = new System.Drawing.Point(298, 90);
            ((Allabex.Core.MonoControls.MonoControl)(this.btnSave)).Name = "btnSave";
            ((Allabex.Core.MonoControls.MonoControl)(this.btnSave)).Size = new System.Drawing.Size(75, 23);
            ((Allabex.Core.MonoControls.MonoControl)(this.btnSave)).TabIndex = 0;
            ((Allabex.Core.MonoControls.MonoControl)(this.btnSave)).Text = "Сохранить";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // SelectDirectoryView
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            base.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "Путь к файлам отчета";
            Size = new System.Drawing.Size(466, 125);
            base.Controls.Add(this.ksPanel1);
            FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SelectDirectoryView";
            StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterScreen;
            this.Text = "Путь к файлам отчета";
        }
        #endregion
    }
}
