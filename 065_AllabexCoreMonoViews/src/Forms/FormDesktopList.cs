/*
 * Serves as a desktop list dialog whose grid and toolbar manager are exposed so other code can
 * fill the list and handle tool clicks. The constructor builds the designer layout first, then
 * runs Initialize, then assigns toolbar images. The dialog is closed by the Cancel button or the
 * Escape key.
 */
using System;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.ToolBar;

namespace Allabex.Core.MonoViews.Forms
{
    public partial class FormDesktopList : BaseForm
    {
        /// <summary>
        /// Gives outside code direct access to the designer's grid and toolbar manager instead of
        /// copies.
        /// </summary>
        public MonoGridControl GridControl { get { return this.gridDictionary; } }
        public ToolbarsManager ToolbarsManager { get { return this.utmDesktopList; } }

        public FormDesktopList()
        {
            InitializeComponent();
            Initialize();
            // Must come after InitializeComponent, because the image lookups need the tools that
            // the designer adds to utmDesktopList.Tools.
            InitializeToolbar();
        }

        /// <summary>
        /// Looks up tools by their designer key and sets each one's image. Only the twelve keys
        /// listed get images, so btnRefresh, btnImport, btnExport and the other tools keep none.
        /// </summary>
        private void InitializeToolbar()
        {
            this.utmDesktopList.Tools["btnCreate"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("new");
            this.utmDesktopList.Tools["btnDelete"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("delete");
            this.utmDesktopList.Tools["btnEdit"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("edit");
            this.utmDesktopList.Tools["btnMark"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("galka");
            this.utmDesktopList.Tools["btnUnmark"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("unmark");
            this.utmDesktopList.Tools["pmTools"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("methods");
            this.utmDesktopList.Tools["btnProperty"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("settings");
            this.utmDesktopList.Tools["btnCopy"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("copy");
            this.utmDesktopList.Tools["btnLock"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("lock");
            this.utmDesktopList.Tools["btnSaveBase"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("save_to_server");
            this.utmDesktopList.Tools["btnSaveBaseUsers"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("save_to_server_user");
            this.utmDesktopList.Tools["btnGetFromBase"].Image = global::Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("database_refresh");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnKeyPress(MonoKeyPressEventArgs e)
        {
            // Character 27 is Escape, so that key closes the form and every other key is left
            // alone here.
            if (e.KeyChar == (char)27)
            {
                this.Close();
            }
        }
    }
}
