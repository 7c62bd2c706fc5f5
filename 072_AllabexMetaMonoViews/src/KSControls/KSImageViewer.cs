/*
 * Shows a raster image file, possibly with several pages, in a PictureView that fills the control
 * beneath the toolbar built in InitializeComponent. LoadImage decodes the file into
 * m_originalBitmap, which stays open as the source for page selection and every resize. The
 * picture view shows either that bitmap itself (single page) or the Clone2 result (several pages),
 * so each image swap disposes the old displayed image only when it is not m_originalBitmap. OnLoad
 * wires the toolbar; each click goes through ultraToolbarsManager1_ToolClick to a zoom, fit,
 * rotate, paging or save method and then to UpdateParamsUI, which syncs tool states and the page
 * counter.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using System;
using System.Drawing;
using MonoSaveFileDialog = Allabex.Core.MonoControls.Dialogs.SaveFileDialog;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using ToolKeyPressEventArgs = Allabex.Core.MonoControls.ToolBar.ToolKeyPressEventArgs;

namespace Allabex.Meta.MonoViews.KSControls
{
    public partial class KSImageViewer : MonoUserControl
    {
        private string m_fileName;
        private string m_docName;
        /// <summary>
        /// Decoded file, kept open so SelectActiveFrame can switch pages; ResizePicture always
        /// redraws from it rather than from the displayed image.
        /// </summary>
        private Bitmap m_originalBitmap;
        private readonly PictureView m_pictureBox;
        /// <summary>
        /// Last requested turn, 90 or 270, read by Rotate; it is 0 only initially and after
        /// GotoPage resets it.
        /// </summary>
        private int m_rotation = 0;
        /// <summary>
        /// Net quarter turns applied since the last reset, +90 for right and -90 for left; GotoPage
        /// checks it for an odd number of quarter turns.
        /// </summary>
        private int m_globalRotation = 0;
        /// <summary>
        /// Zoom in multiplies both sides by 4/3 and zoom out divides, so 600 goes to 800 and back
        /// to 600.
        /// </summary>
        private const float ZoomFactor = 4.0f / 3.0f; // Стандартный коэффициент изменения
        /// <summary>
        /// Margin per side in the fit calculations, so it is added twice to the image size.
        /// </summary>
        private const int ImagePadding = 10;
        /// <summary>
        /// ResizePicture ignores any request outside these bounds instead of clamping it.
        /// </summary>
        private const int MaxWidth = 10000;
        private const int MinWidth = 160; // 1.3333*120
        private const int MaxHeight = 10000;
        private const int MinHeight = 120;
        /// <summary>
        /// Backing field for AppTitle.
        /// </summary>
        private string er;

        public string AppTitle
        {
            get { return er; }
            set { er = value; ; }
        }

        /// <summary>
        /// Zero-based index of the frame selected in m_originalBitmap.
        /// </summary>
        private int m_activePage = 0;

        /// <summary>
        /// InitializeComponent runs first, so the toolbar dock areas are in Controls before the
        /// filling picture view is added.
        /// </summary>
        public KSImageViewer()
        {
            InitializeComponent();
            Disposed += PDFViewerCtrl_Disposed;
            m_pictureBox = new PictureView
            {
                Dock = MonoDockStyle.Fill,
                Location = new Point(0, 52),
                Name = "PageViewer_Fill_Panel",
                TabIndex = 0
            };
            Controls.Add(m_pictureBox);
        }

        /// <summary>
        /// Counts frames along the page dimension; with no image it is 0, so the ActivePageIndex
        /// setter rejects every value.
        /// </summary>
        public int PageCount
        {
            get
            {
                int count;
                if (m_originalBitmap != null)
                    count = m_originalBitmap.GetFrameCount(FrameDimension.Page);
                else
                    return 0;
                return count;
            }
        }

        public int ActivePageIndex
        {
            get { return m_activePage; }
            // Out-of-range values are ignored silently; with PageCount 3 only 0 to 2 take effect.
            // The chosen frame replaces whatever zoom or rotation the previous display had.
            set
            {
                if (value >= 0 && value <= PageCount - 1)
                {
                    m_activePage = value;
                    m_originalBitmap.SelectActiveFrame(FrameDimension.Page, value);
                    Image shown = m_pictureBox.Image;
                    m_pictureBox.Image = m_originalBitmap.Clone2();
                    if (shown != null && shown != m_originalBitmap)
                        shown.Dispose();
                }
            }
        }

        /// <summary>
        /// Tool lookups use the keys given in InitializeComponent, so renaming a key there breaks
        /// both the icon assignment and the click dispatch.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            ultraToolbarsManager1.ToolClick += new Allabex.Core.MonoControls.ToolBar.ToolClickEventHandler(ultraToolbarsManager1_ToolClick);
            ultraToolbarsManager1.Toolbars[0].Tools["btnOpen"].Image = ResourceProvider.LoadImage("document_out");
            ultraToolbarsManager1.Toolbars[0].Tools["btnSave"].Image = ResourceProvider.LoadImage("save");
            ultraToolbarsManager1.Toolbars[0].Tools["btnPrint"].Image = ResourceProvider.LoadImage("print");
            ultraToolbarsManager1.Toolbars[0].Tools["btnPrev"].Image = ResourceProvider.LoadImage("arrow_up");
            ultraToolbarsManager1.Toolbars[0].Tools["btnNext"].Image = ResourceProvider.LoadImage("arrow_down");
            ultraToolbarsManager1.Toolbars[0].Tools["btnZoomToFit"].Image = ResourceProvider.LoadImage("zoomtowidth");
            ultraToolbarsManager1.Toolbars[0].Tools["btnZoomToLength"].Image = ResourceProvider.LoadImage("zoomtoheight");
            ultraToolbarsManager1.Toolbars[0].Tools["btnZoomIn"].Image = ResourceProvider.LoadImage("zoomin");
            ultraToolbarsManager1.Toolbars[0].Tools["btnZoomOut"].Image = ResourceProvider.LoadImage("zoomout");
            ultraToolbarsManager1.Toolbars[0].Tools["btnRotateLeft"].Image = ResourceProvider.LoadImage("rotateccw");
            ultraToolbarsManager1.Toolbars[0].Tools["btnRotateRight"].Image = ResourceProvider.LoadImage("rotatecw");

            TextBoxTool textBoxToolPage = (TextBoxTool)ultraToolbarsManager1.Toolbars[0].Tools["tbPage"];
            textBoxToolPage.ToolKeyPress += new Allabex.Core.MonoControls.ToolBar.ToolKeyPressEventHandler(tbPageTool_ToolKeyPress);

            // Before LoadImage has shown anything this disables every tool.
            UpdateParamsUI();
        }

        /// <summary>
        /// UpdateParamsUI runs after every click, even for keys with no action, to keep enabled
        /// states and the page text current.
        /// </summary>
        void ultraToolbarsManager1_ToolClick(object sender, Allabex.Core.MonoControls.ToolBar.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "btnOpen":
                    break;
                case "btnSave":
                    SaveAs();
                    break;
                case "btnPrint":
                    break;
                case "btnPrev":
                    PreviousPage(true);
                    break;
                case "btnNext":
                    NextPage();
                    break;
                case "btnZoomToFit":
                    FitWidth();
                    break;
                case "btnZoomToLength":
                    FitHeight();
                    break;
                case "btnZoomIn":
                    ZoomIn();
                    break;
                case "btnZoomOut":
                    ZoomOut();
                    break;
                case "btnRotateLeft":
                    RotateLeft();
                    break;
                case "btnRotateRight":
                    RotateRight();
                    break;
            }
            UpdateParamsUI();
        }

        void tbPageTool_ToolKeyPress(object sender, ToolKeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Releases the previous images before opening. If the Bitmap constructor throws, the
        /// exception propagates, but the finally block still runs UpdateParamsUI, which with no
        /// image disables every tool; Clean has already cleared m_fileName.
        /// </summary>
        public bool LoadImage(string fileName, string docName)
        {
            Clean();
            ReleaseImages();
            // Cleared after ReleaseImages so the view never keeps a disposed image.
            m_pictureBox.Image = null;
            try
            {
                m_originalBitmap = new Bitmap(fileName);
                m_activePage = 0;
                // A single-page image is shown as m_originalBitmap itself, so in that case Rotate
                // turns the original in place.
                m_pictureBox.Image = m_originalBitmap.GetFrameCount(FrameDimension.Page) > 1 ? m_originalBitmap.Clone2() : m_originalBitmap;
                // Paging tools are shown only when there is more than one page.
                if (PageCount > 1)
                {
                    ultraToolbarsManager1.Toolbars[0].Tools["btnPrev"].SharedProps.Visible = true;
                    ultraToolbarsManager1.Toolbars[0].Tools["btnNext"].SharedProps.Visible = true;
                    ultraToolbarsManager1.Toolbars[0].Tools["tbPage"].SharedProps.Visible = true;
                }
                else
                {
                    ultraToolbarsManager1.Toolbars[0].Tools["btnPrev"].SharedProps.Visible = false;
                    ultraToolbarsManager1.Toolbars[0].Tools["btnNext"].SharedProps.Visible = false;
                    ultraToolbarsManager1.Toolbars[0].Tools["tbPage"].SharedProps.Visible = false;
                }
                // Names are stored only after a successful open; SaveAs reads both.
                m_fileName = fileName;
                m_docName = docName;
                return true;
            }
            finally
            {
                UpdateParamsUI();
            }
        }

        /// <summary>
        /// Clears only the file name, which stops SaveAs from copying; the image stays shown.
        /// </summary>
        public void Clean()
        {
            m_fileName = null;
        }

        /// <summary>
        /// The displayed image is disposed first and only when it is a separate object, so the same
        /// bitmap is never disposed twice.
        /// </summary>
        private void ReleaseImages()
        {
            Image shown = m_pictureBox.Image;
            if (shown != null && shown != m_originalBitmap)
                shown.Dispose();
            if (m_originalBitmap != null)
                m_originalBitmap.Dispose();
            m_originalBitmap = null;
        }

        /// <summary>
        /// With an image, Prev is enabled only past the first page and Next only when another page
        /// follows; the text is one-based, so index 0 of 3 reads "1 / 3". Layout and repaint follow
        /// in both branches.
        /// </summary>
        private void UpdateParamsUI()
        {
            if (m_pictureBox == null || m_pictureBox.Image == null)
            {
                foreach (ToolBase toolBase in ultraToolbarsManager1.Toolbars[0].Tools)
                    toolBase.SharedProps.Enabled = false;
            }
            else
            {
                ultraToolbarsManager1.Toolbars[0].Tools["btnOpen"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnPrint"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnSave"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnZoomToFit"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnZoomIn"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnZoomOut"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["tbPage"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnRotateLeft"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnRotateRight"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnZoomToLength"].SharedProps.Enabled = true;
                ultraToolbarsManager1.Toolbars[0].Tools["btnPrev"].SharedProps.Enabled = ActivePageIndex > 0;
                ultraToolbarsManager1.Toolbars[0].Tools["btnNext"].SharedProps.Enabled = ActivePageIndex + 1 < PageCount;
                ((TextBoxTool)ultraToolbarsManager1.Toolbars[0].Tools["tbPage"]).Text = String.Format("{0} / {1}", ActivePageIndex + 1, PageCount);
            }
            Reallocate();
            Refresh();
        }

        /// <summary>
        /// RotateFlip turns clockwise, so 270 degrees clockwise is one quarter turn
        /// counterclockwise.
        /// </summary>
        private void RotateLeft()
        {
            m_rotation = 270;
            Rotate();
        }

        private void RotateRight()
        {
            m_rotation = 90;
            Rotate();
        }

        /// <summary>
        /// Turns the displayed bitmap in place; reassigning Image and refreshing makes the view
        /// redraw it. The cast requires the shown image to be a Bitmap.
        /// </summary>
        private void Rotate()
        {
            if (m_pictureBox == null || m_pictureBox.Image == null)
                return;

            var bitmap = (Bitmap)m_pictureBox.Image;

            switch (m_rotation)
            {
                case 90:
                    bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    // For example right, right, left leaves the total at 90.
                    m_globalRotation += 90;
                    break;
                case 270:
                    bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    m_globalRotation -= 90;
                    break;
            }

            m_pictureBox.Image = bitmap;
            m_pictureBox.Refresh();
        }

        /// <summary>
        /// New size comes from the displayed image: 600x450 becomes 800x600, unless ResizePicture
        /// rejects it.
        /// </summary>
        private void ZoomIn()
        {
            if (m_pictureBox == null || m_pictureBox.Image == null)
                return;
            ResizePicture(Convert.ToInt32(m_pictureBox.Image.Width * ZoomFactor),
                          Convert.ToInt32(m_pictureBox.Image.Height * ZoomFactor));
        }

        /// <summary>
        /// 213x160 becomes 160x120, the smallest accepted size; the next step, 120x90, is rejected.
        /// </summary>
        private void ZoomOut()
        {
            if (m_pictureBox == null || m_pictureBox.Image == null)
                return;
            ResizePicture(Convert.ToInt32(m_pictureBox.Image.Width / ZoomFactor),
                          Convert.ToInt32(m_pictureBox.Image.Height / ZoomFactor));
        }

        /// <summary>
        /// Bounds are checked before the swap. The swap makes the target match m_originalBitmap's
        /// own orientation: with an 800x600 original shown rotated as 600x800, zoom in asks for
        /// 800x1067, which is drawn as 1067x800.
        /// </summary>
        private void ResizePicture(int width, int height)
        {
            if (width < MinWidth || width > MaxWidth || height < MinHeight || height > MaxHeight)
                return;

            if ((width > height) != (m_originalBitmap.Width > m_originalBitmap.Height))
            {
                int swap = width;
                width = height;
                height = swap;
            }
            Image shown = m_pictureBox.Image;
            m_pictureBox.Image = (Image)ResizeBitmap(m_originalBitmap, width, height, InterpolationMode.Default);
            if (shown != null && shown != m_originalBitmap)
                shown.Dispose();
        }

        // Resize
        public static Bitmap ResizeBitmap(System.Drawing.Image source, float scale, InterpolationMode quality)
        {
            // Truncates the scaled size, so 1000x750 at 0.5 gives 500x375; a scale that yields
            // zero width or height makes the Bitmap constructor throw.
            if (source == null)
                throw new ArgumentNullException("source");

            int newWidth = (int)(source.Width * scale),
                newHeight = (int)(source.Height * scale);

            var bmp = new Bitmap(newWidth, newHeight);
            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = quality;
                g.DrawImage(source, new Rectangle(0, 0, newWidth, newHeight));
                g.Save();
            }
            return bmp;
        }

        /// <summary>
        /// Stretches the source to exactly width by height without keeping its aspect ratio; for a
        /// multi-frame source GDI+ draws the selected frame. The caller owns the returned bitmap.
        /// </summary>
        public static Bitmap ResizeBitmap(System.Drawing.Image source, int width, int height, InterpolationMode quality)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = quality;
                g.DrawImage(source, new Rectangle(0, 0, width, height));
                g.Save();
            }
            return bmp;
        }

        /// <summary>
        /// Scale is view width over image width plus both margins: an 820-wide view and a 600x450
        /// image give 820/620, about 1.3226, so 794x595.
        /// </summary>
        private void FitWidth()
        {
            if (m_pictureBox == null || m_pictureBox.Image == null)
                return;
            float zoom = m_pictureBox.Width / (m_pictureBox.Image.Width + 2f * ImagePadding);
            ResizePicture(Convert.ToInt32(m_pictureBox.Image.Width * zoom),
                          Convert.ToInt32(m_pictureBox.Image.Height * zoom));
        }

        /// <summary>
        /// A 640-high view and a 600x450 image give 640/470, about 1.3617, so 817x613.
        /// </summary>
        private void FitHeight()
        {
            if (m_pictureBox == null || m_pictureBox.Image == null)
                return;
            float zoom = m_pictureBox.Height / (m_pictureBox.Image.Height + 2f * ImagePadding);
            ResizePicture(Convert.ToInt32(m_pictureBox.Image.Width * zoom),
                          Convert.ToInt32(m_pictureBox.Image.Height * zoom));
        }

        /// <summary>
        /// Acts only with more than one page and a page before the current one.
        /// </summary>
        private void PreviousPage(bool up = false)
        {
            if (PageCount > 1)
                if (ActivePageIndex - 1 >= 0)
                    GotoPage(ActivePageIndex - 1, up);
        }

        /// <summary>
        /// Acts only when a later page exists.
        /// </summary>
        private void NextPage()
        {
            if (PageCount > 1)
                if (ActivePageIndex + 1 < PageCount)
                    GotoPage(ActivePageIndex + 1, true);
        }

        /// <summary>
        /// Ignored without a Bitmap shown or for an out-of-range page. After an odd number of
        /// quarter turns the view size is swapped back and both rotation fields are reset, since
        /// the new page is shown unrotated. When reached from a toolbar click, UpdateParamsUI runs
        /// twice.
        /// </summary>
        public void GotoPage(int page, bool up)
        {
            if (m_pictureBox.Image == null || !(m_pictureBox.Image is Bitmap)
                || page < 0 || page >= PageCount)
                return;
            if ((m_globalRotation % 180) != 0)
            {
                m_pictureBox.Size = new Size(m_pictureBox.Size.Height, m_pictureBox.Size.Width);
                m_globalRotation = 0;
                m_rotation = 0;
            }
            ActivePageIndex = page;

            UpdateParamsUI();
        }

        private void Print()
        {
        }

        /// <summary>
        /// Copies the loaded file byte for byte, so zoom and rotation are not saved. The filter
        /// comes from the extension: "scan.tif" gives "TIF|*.tif", and a name without one gives
        /// "BMP|*.bmp".
        /// </summary>
        private void SaveAs()
        {
            if (!String.IsNullOrEmpty(m_fileName))
            {
                using (var dlg = new MonoSaveFileDialog())
                {
                    // Path.GetExtension returns an empty string, not null, for a name without an
                    // extension, so the fallback applies to both null and empty.
                    string ext = String.IsNullOrEmpty(Path.GetExtension(m_fileName)) ? ".bmp" : Path.GetExtension(m_fileName);
                    // Drops the leading dot from the extension.
                    ext = ext.Substring(1, ext.Length - 1);

                    dlg.FileName = m_docName;
                    dlg.Filter = String.Format("{0}|*.{1}", ext.ToUpper(), ext.ToLower());

                    if (dlg.ShowDialog() == MonoDialogResult.OK)
                    {
                        File.Copy(m_fileName, dlg.FileName, true);
                    }
                }
            }
        }

        /// <summary>
        /// The bitmaps are not child components, so they are released here when the control is
        /// disposed.
        /// </summary>
        private void PDFViewerCtrl_Disposed(object sender, EventArgs e)
        {
            ReleaseImages();
            GC.Collect();
        }

        /// <summary>
        /// Not an override, so only callers holding a KSImageViewer reference reach this setter.
        /// The new parent must be a MonoContainerControl: another type fails the cast, and null
        /// fails the Reallocate call.
        /// </summary>
        public MonoControl Parent
        {
            get { return base.Parent; }
            set
            {
                base.Parent = value;
                ((MonoContainerControl)Parent).Reallocate();
            }
        }
    }
}
