using System.Collections.Generic;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.ResourceProvider;
using ToolKeyPressEventArgs = Allabex.Core.MonoControls.ToolBar.ToolKeyPressEventArgs;


namespace Allabex.Core.Chips.Pdf.Mono
{
    public partial class PDFViewerCtrl : MonoUserControl
    {
        private string m_fileName;
        private string m_docName;
        private List<Page> m_pagesList;
        private Page m_singlePage;
        private bool m_multipage;

        #region properties
        public bool Multipage
        {
            get { return m_multipage; }
            set
            {
                if (value != m_multipage)
                {
                    m_multipage = value;
                }
            }
        }
        #endregion

        public PDFViewerCtrl()
        {
            InitializeComponent();

            this.Disposed += new System.EventHandler(PDFViewerCtrl_Disposed);
        }

        public string AppTitle { get; set; }

        internal MonoPanel Panel
        {
            get { return PageViewer_Fill_Panel; }
        }


        public new MonoControl Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
                ((MonoContainerControl)Parent).Reallocate();
            }
        }

        private global::System.IntPtr m_doc = global::System.IntPtr.Zero;
        private global::System.IntPtr m_stm = global::System.IntPtr.Zero;
        private global::System.IntPtr m_ctx = global::System.IntPtr.Zero;

        public int PageCount
        {
            get
            {
                if (m_doc != global::System.IntPtr.Zero)
                    return NativeMethods.CountPages(m_doc);
                else
                    return 0;
            }
        }

        protected override void OnLoad(global::System.EventArgs e)
        {
            base.OnLoad(e);

            // OnLoad runs again each time the control is shown, so the handler is attached once.
            ultraToolbarsManager1.ToolClick -= ultraToolbarsManager1_ToolClick;
            ultraToolbarsManager1.ToolClick += new ToolClickEventHandler(ultraToolbarsManager1_ToolClick);

            ultraToolbarsManager1.Toolbars[0].Tools["btnOpen"].Image = ResourceProvider.ResourceProvider.LoadImage("document_out");

            ultraToolbarsManager1.Toolbars[0].Tools["btnSave"].Image = ResourceProvider.ResourceProvider.LoadImage("save");
            
            ultraToolbarsManager1.Toolbars[0].Tools["btnPrint"].Image = ResourceProvider.ResourceProvider.LoadImage("print");

            ultraToolbarsManager1.Toolbars[0].Tools["btnPrev"].Image = ResourceProvider.ResourceProvider.LoadImage("arrow_up");
            
            ultraToolbarsManager1.Toolbars[0].Tools["btnNext"].Image = ResourceProvider.ResourceProvider.LoadImage("arrow_down");
            
            ultraToolbarsManager1.Toolbars[0].Tools["btnZoomToFit"].Image = ResourceProvider.ResourceProvider.LoadImage("zoomtowidth");

            ultraToolbarsManager1.Toolbars[0].Tools["btnZoomToLength"].Image = ResourceProvider.ResourceProvider.LoadImage("zoomtoheight");

            ultraToolbarsManager1.Toolbars[0].Tools["btnZoomIn"].Image = ResourceProvider.ResourceProvider.LoadImage("zoomin");

            ultraToolbarsManager1.Toolbars[0].Tools["btnZoomOut"].Image = ResourceProvider.ResourceProvider.LoadImage("zoomout");

            ultraToolbarsManager1.Toolbars[0].Tools["btnRotateLeft"].Image = ResourceProvider.ResourceProvider.LoadImage("rotateccw");

            ultraToolbarsManager1.Toolbars[0].Tools["btnRotateRight"].Image = ResourceProvider.ResourceProvider.LoadImage("rotatecw");

            TextBoxTool pageTool = (TextBoxTool)ultraToolbarsManager1.Toolbars[0].Tools["tbPage"];
            pageTool.ToolKeyPress += new ToolKeyPressEventHandler(tbPageTool_ToolKeyPress);

            UpdateParamsUI();

        }

        void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (m_doc == global::System.IntPtr.Zero)
                return;

                switch (e.Tool.Key)
                {
                    case "btnOpen":
                        break;
                    
                    case "btnSave":
                        {
                            SaveAs();
                        }
                        break;

                        case "btnPrint":
                        break;

                    case "btnPrev": PreviousPage(true); break;
                    case "btnNext": NextPage(); break;

                    case "btnZoomToFit": FitWidth(); break;
                    case "btnZoomToLength": FitHeight(); break;

                    case "btnZoomIn": ZoomIn(); break;
                    case "btnZoomOut": ZoomOut(); break;

                    case "btnRotateLeft": RotateLeft(); break;
                    case "btnRotateRight": RotateRight(); break;
                }

           UpdateParamsUI();
        }

        private void tbPageTool_ToolKeyPress(object sender, ToolKeyPressEventArgs e)
        {
        }
        #region page methods

        /// <summary>
        /// Загружает PDF
        /// </summary>
        /// <param name="fileName"></param>
        public bool LoadPDF(string fileName, string docName)
        {
            Clean();

            try
            {
                m_ctx = NativeMethods.NewContext();
                m_stm = NativeMethods.OpenFile(m_ctx, fileName);
                m_doc = NativeMethods.OpenDocumentStream(m_ctx, m_stm);

                int cnt = NativeMethods.CountPages(m_doc);

                if (cnt > 0)
                {
                    if (m_multipage)
                    {
                        m_pagesList = new List<Page>();
                        for (int i = 0; i < cnt; i++)
                        {
                            m_pagesList.Add(new Page(this, m_doc, m_ctx, i));
                        }
                    }
                    else
                    {
                        m_singlePage = new Page(this, m_doc, m_ctx, 0);
                        m_singlePage.Load();
                        m_singlePage.Render();
                    }

                    m_fileName = fileName;
                	m_docName = docName;

                    this.Reallocate();
                    return true;
                }
                return false;
            }
            finally
            {
                UpdateParamsUI();
            }
        }

        /// <summary>
        /// Закрывает все страницы
        /// </summary>
        public void Clean()
        {
            m_fileName = null;
			
            if (m_doc != global::System.IntPtr.Zero)
            {
                NativeMethods.CloseDocument(m_doc);
                m_doc = global::System.IntPtr.Zero;
            }

            if (m_stm != global::System.IntPtr.Zero)
            {
                NativeMethods.CloseStream(m_stm);
                m_stm = global::System.IntPtr.Zero;
            }

            if (m_ctx != global::System.IntPtr.Zero)
            {
                NativeMethods.FreeContext(m_ctx);
                m_ctx = global::System.IntPtr.Zero;
            }

            if(m_singlePage!=null)
            {
                m_singlePage.Dispose();
                m_singlePage = null;
            }

            if (m_pagesList != null)
            {
                foreach (Page page in m_pagesList)
                {
                    page.Dispose();
                }
                m_pagesList = null;
            }
        }

        private void UpdateParamsUI()
        {
			Reallocate();
            Refresh();
        }

        private void RotateLeft()
        {
                if (m_singlePage != null && !Multipage)
                {
                    m_singlePage.RotateLeft();
                    m_singlePage.Load();
                    m_singlePage.Render();
                }
        }

        private void RotateRight()
        {
                System.Console.WriteLine(System.DateTime.Now.ToLongTimeString());
                if (m_singlePage != null && !Multipage)
                {
                    m_singlePage.RotateRight();
                    m_singlePage.Load();
                    m_singlePage.Render();
                }
        }

        private void ZoomOut()
        {
                if(m_singlePage!=null && !Multipage)
                {
                    m_singlePage.ZoomOut();
                    m_singlePage.Load();
                    m_singlePage.Render();
            }
        }

        private void ZoomIn()
        {
                if (m_singlePage != null && !Multipage)
                {
                    m_singlePage.ZoomIn();
                    m_singlePage.Load();
                    m_singlePage.Render();
            }
        }

        private void FitWidth()
        {
                if (m_singlePage != null && !Multipage)
                {
                    m_singlePage.FitByWidth();
                    m_singlePage.Load();
                    m_singlePage.Render();
                }
        }
        private void FitHeight()
        {
                if (m_singlePage != null && !Multipage)
                {
                    m_singlePage.FitByHeight();
                    m_singlePage.Load();
                    m_singlePage.Render();
                }
        }

        private void NextPage()
        {
            if (m_singlePage != null && !Multipage)
            {
                if (m_singlePage.Index + 1 < PageCount)
                {
                    GotoPage(m_singlePage.Index + 1, true);
                }
            }
        }

        private void PreviousPage(bool up)
        {
            if (m_singlePage != null && !Multipage)
            {
                if (m_singlePage.Index - 1 >= 0)
                {
                    GotoPage(m_singlePage.Index - 1, up);
                }
            }
             
        }

        public void GotoPage(int page, bool up)
        {
            if (m_doc == global::System.IntPtr.Zero || page < 0 || page >= PageCount)
                return;

            if (m_singlePage != null && !Multipage)
            {
                m_singlePage.Load(page);
                m_singlePage.Render();
            }

             UpdateParamsUI();
        }

        private void Print()
        {
        }

        private void SaveAs()
        {
            if (!string.IsNullOrEmpty(m_fileName))
            {
                using (Allabex.Core.MonoControls.Dialogs.SaveFileDialog dlg = new Allabex.Core.MonoControls.Dialogs.SaveFileDialog {FileName = m_docName})
                {
                    dlg.Filter = "Portable Document Format (*.pdf)|*.pdf";

                    if (dlg.ShowDialog() == MonoDialogResult.OK)
                    {
                        System.IO.File.Copy(m_fileName, dlg.FileName, true);
                    }
                }
            }
        }

        #endregion
    }
}
